using UnityEngine;

public class IOSConflictComponent : MonoBehaviour {

	public void Start()
	{
		// Kept across scene loads so external cloud-save changes still reach a listener.
		GameObject.DontDestroyOnLoad(this);
		JCloudData.RegisterCloudDataExternalChanges(this);
	}
	
	public delegate void JCloudDataChange(JCloudDataExternalChange change);
	public event JCloudDataChange onJCloudChange;
	
	/// called when this gameobject registered with JCloudData initParam
	/// is notified of an external data change
	public void JCloudDataDidChangeExternally(JCloudDataExternalChange change)
	{
		// With no subscribers the change is dropped.
		if (onJCloudChange != null)
			onJCloudChange(change);
	}
}
