using UnityEngine;

[ ExecuteInEditMode ]
public class MeshBreaker : MonoBehaviour 
{

	/// <summary>
	/// Replaced with a newline once in Start. Text assigned later keeps the marker.
	/// </summary>
	public string breakSearch = "<br>";

	// Use this for initialization
	public void Start()
	{
		TextMesh label = gameObject.GetComponent<TextMesh>();
		if (label != null)
		{
			// We do the wordwrap here, for some reason the +=\n does the breaklines in the editor text node...
			label.text = label.text.Replace(breakSearch, "\n");
		}
	}
}
