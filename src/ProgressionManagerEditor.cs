/*
 * Progression manager that always counts as authenticated, fires both ready events at once, seeds
 * three fixed friend profiles without images and stores highscores locally.
 */
using UnityEngine;

public class ProgressionManagerEditor : ProgressionManagerAbstract 
{
	public ProgressionManagerEditor()
	{
		addFriendProfile("test-1", "Alex Sample", null, 1200);
		addFriendProfile("test-2", "Jamie Example", null, 3100);
		addFriendProfile("test-3", "Robin Placeholder", null, 4400);
	}
	
	public override void authenticate()
	{
		fireOnUserAuthenticated();
		fireOnAchievementsReady();
	}

	public override void setHighscore(string levelId, float time)
	{
		// Stores the time under a key built from the level id, only when it is higher than the
		// stored value.
		SaveDataManager.getInstance().system.setFloatIfHigher("highscore_" + levelId, time);
	}

	public override bool authenticated()
	{
		return true;
	}
}
