using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// A button of the overlay. It slides in when shown and shrinks away when hidden; only a visible
/// button takes taps.
/// </summary>
public class UIButtonEffect : MonoBehaviour
{
	public delegate void UseTap();
	public event UseTap onUseTap;

	private bool _visible = true;
	private Vector3 _scale;
	private Tweener _tween;

	public void Awake()
	{
		_scale = transform.localScale;
	}

	public void fireUseTap()
	{
		if (onUseTap != null)
		{
			onUseTap();
		}
	}

	public bool isVisible()
	{
		return _visible;
	}

	/// <summary>
	/// Visible at once; slides to the local y posY within time seconds.
	/// </summary>
	public void show(float time, float posY)
	{
		_visible = true;
		killTween();

		transform.localScale = _scale;
		Vector3 position = transform.localPosition;
		_tween = HOTween.To(transform, time, new TweenParms()
			.Prop("localPosition", new Vector3(position.x, posY, position.z))
			.Ease(EaseType.EaseInOutQuart)
		);
	}

	/// <summary>
	/// Takes no taps from now on; shrinks away after delay, within time seconds.
	/// </summary>
	public void hide(float time, float delay)
	{
		_visible = false;
		killTween();

		_tween = HOTween.To(transform, time, new TweenParms()
			.Delay(delay)
			.Prop("localScale", Vector3.zero)
			.Ease(EaseType.EaseInOutQuart)
		);
	}

	private void killTween()
	{
		if (_tween is Tweener)
		{
			_tween.Kill();
			_tween = null;
		}
	}
}
