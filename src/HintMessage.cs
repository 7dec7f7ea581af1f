/*
 * Shows or hides the hint by activating or deactivating its object.
 */
using UnityEngine;

public class HintMessage : MonoBehaviour
{
	public void show()
	{
		gameObject.SetActive(true);
	}

	public void hide()
	{
		gameObject.SetActive(false);
	}
}
