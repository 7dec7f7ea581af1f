using UnityEngine;

/// <summary>
/// The level's character. Its Start tells that the character is ready; the walking itself asks
/// canWalk.
/// </summary>
public class Character : MonoBehaviour
{
	public static Character script;

	private bool _canWalk = true;

	public void Awake()
	{
		script = this;
	}

	public void Start()
	{
		GameStates.fireLevelCharacterReady();
	}

	public void disableWalk()
	{
		_canWalk = false;
	}

	public void enableWalk()
	{
		_canWalk = true;
	}

	public bool canWalk()
	{
		return _canWalk;
	}
}
