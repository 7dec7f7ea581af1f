/*
 * Static hub for two level events. Any code can subscribe to them, and each fire method invokes
 * subscribers only when at least one is attached, so firing with none does nothing.
 */
using UnityEngine;

public class GameStates : MonoBehaviour 
{
	public delegate void LevelFirstStep();
	public delegate void LevelCharacterReady();

	public static event LevelFirstStep			onLevelFirstStep;
	public static event LevelCharacterReady		onLevelCharacterReady;

	// Use this for initialization
	public void Start ()
	{
		gameObject.SetActive(false);
		DontDestroyOnLoad(gameObject);
	}
	
	public static void fireLevelFirstStep()
	{
		if ( onLevelFirstStep != null )
		{
			onLevelFirstStep();
		}
	}

	public static void fireLevelCharacterReady()
	{
		if ( onLevelCharacterReady != null )
		{
			onLevelCharacterReady();
		}
	}

}
