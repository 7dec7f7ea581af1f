using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the pose animations that a subclass lists, in order, one pose after another, on this
/// object's Animation.
/// </summary>
public abstract class AnimationAbstract : MonoBehaviour {

	public float secondsPerPose = 2.0f;

	private List<string> _ids = new List<string>();
	private int _current = 0;

	public void Start ()
	{
		SetupIds();
		InvokeRepeating("playNextPose", 0.0f, secondsPerPose);
	}

	protected abstract void SetupIds ();

	protected void AddAnimationId (string id)
	{
		_ids.Add(id);
	}

	private void playNextPose ()
	{
		GetComponent<Animation>().Play(_ids[_current]);
		// After the last pose the first comes again.
		_current = (_current + 1) % _ids.Count;
	}
}
