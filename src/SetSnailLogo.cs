using UnityEngine;

/// <summary>
/// The logo shown at start; Startup removes it once the first level starts loading.
/// </summary>
public class SetSnailLogo : MonoBehaviour
{
	public static SetSnailLogo script;

	public void Awake()
	{
		script = this;
	}

	public void OnDestroy()
	{
		Debug.Log("SetSnailLogo: logo removed");
	}
}
