using UnityEngine;

/// <summary>
/// The rate popup. A tap on one of its buttons, the children "now", "later" and "never", raises
/// onMessageClick with that button's name.
/// </summary>
public class RateMessageBox : MonoBehaviour
{
	public delegate void MessageClick(string type);
	public event MessageClick onMessageClick;

	private static string[] BUTTONS = { "now", "later", "never" };

	public void Update()
	{
		if (!Input.GetMouseButtonDown(0)) {return;}

		Vector2 mousePos = Statics.script.cameraUI.ScreenToWorldPoint(Input.mousePosition);
		foreach (string type in BUTTONS)
		{
			if (transform.Find(type).collider2D.OverlapPoint(mousePos))
			{
				if (onMessageClick != null)
				{
					onMessageClick(type);
				}
				return;
			}
		}
	}
}
