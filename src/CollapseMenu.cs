/*
 * Start gathers the UIButtonEffect buttons among container's direct children and hides them, and
 * toogle then switches between open, which calls show on each with 0.3 and its own local y, and
 * close, which calls hide with 0.3.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A button that opens a menu of further buttons, the ones in container. It starts closed.
/// </summary>
public class CollapseMenu : MonoBehaviour
{
	public Transform container;

	private bool _isOpen = false;
	private List<UIButtonEffect> _buttons = new List<UIButtonEffect>();

	public void Start()
	{
		for (int i = 0; i < container.childCount; i++)
		{
			UIButtonEffect button = container.GetChild(i).GetComponent<UIButtonEffect>();
			if (button != null)
			{
				_buttons.Add(button);
				button.hide(0.0f, 0.0f);
			}
		}
	}

	public void toogle()
	{
		if (_isOpen)
		{
			close();
		}
		else
		{
			open();
		}
	}

	public void close()
	{
		// Closing a menu that is already closed does nothing, so the buttons are not hidden twice.
		if (!_isOpen) {return;}
		_isOpen = false;

		for (int i = 0; i < _buttons.Count; i++)
		{
			_buttons[i].hide(0.3f, 0.0f);
		}
	}

	private void open()
	{
		_isOpen = true;

		for (int i = 0; i < _buttons.Count; i++)
		{
			_buttons[i].show(0.3f, _buttons[i].transform.localPosition.y);
		}
	}
}
