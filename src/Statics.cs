using UnityEngine;

/// <summary>
/// Scene-wide values, worked out in Awake from the UI camera's orthographic size and the screen's
/// aspect.
/// </summary>
public class Statics : MonoBehaviour
{
	public static Statics script;

	public Camera cameraUI;

	[HideInInspector]public float screenW;
	[HideInInspector]public float screenH;
	[HideInInspector]public float halfScreenW;
	[HideInInspector]public float halfScreenH;
	[HideInInspector]public Vector2 halfScreenSize;
	[HideInInspector]public int layerIdUI;

	public void Awake()
	{
		script = this;

		// A size of 5 on a 640 by 1000 screen gives a half size of (3.2, 5.0).
		halfScreenH = cameraUI.orthographicSize;
		halfScreenW = halfScreenH * Screen.width / Screen.height;
		screenW = halfScreenW * 2.0f;
		screenH = halfScreenH * 2.0f;
		halfScreenSize = new Vector2(halfScreenW, halfScreenH);

		layerIdUI = LayerMask.NameToLayer("UI");
	}
}
