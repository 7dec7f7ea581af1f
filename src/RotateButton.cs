using UnityEngine;
using Holoville.HOTween;

public class RotateButton : MonoBehaviour
{
	private Tweener _tween;

	/// <summary>
	/// Turns the button once around, after delay seconds.
	/// </summary>
	public void rotate(float delay)
	{
		if (_tween is Tweener)
		{
			_tween.Kill();
		}

		transform.localEulerAngles = Vector3.zero;
		_tween = HOTween.To(transform, 0.5f, new TweenParms()
			.Delay(delay)
			.Prop("localEulerAngles", new Vector3(0.0f, 0.0f, -360.0f))
			.Ease(EaseType.EaseInOutQuart)
		);
	}
}
