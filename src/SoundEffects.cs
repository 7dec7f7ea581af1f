using UnityEngine;
using System.Collections.Generic;

public class SoundEffects : MonoBehaviour
{
	public static SoundEffects script;

	public AudioClip click;
	public AudioClip clickNo;
	public AudioClip transition;
	public AudioClip transitionReversed;
	public AudioClip explosion;

	private AudioSource _source;
	private Dictionary<AudioClip, float> _playingUntil = new Dictionary<AudioClip, float>();

	public void Awake()
	{
		script = this;
		_source = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// A volume of -1 plays at full volume. With unique set, a clip that is still playing is not
	/// started again.
	/// </summary>
	public void play(AudioClip clip, float volume = -1f, bool unique = false)
	{
		float until;
		if (unique && _playingUntil.TryGetValue(clip, out until) && until > Time.time)
		{
			return;
		}

		_playingUntil[clip] = Time.time + clip.length;
		_source.PlayOneShot(clip, volume < 0.0f ? 1.0f : volume);
	}
}
