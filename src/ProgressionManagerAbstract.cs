/*
 * Shared base for platform achievement, leaderboard and friend services. Subclasses override
 * authenticate, the achievement calls and the UI openers, and they call fireOnUserAuthenticated
 * and fireOnAchievementsReady when their asynchronous loads finish. Friend data is held in two
 * views of the same FriendProfile objects: friendsById for lookup and friends for listing, and
 * addFriendProfile fills both. The two id maps translate game-side level and achievement names
 * into platform ids for subclasses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProgressionManagerAbstract
{
    public delegate void AchievementsReady();
    public event AchievementsReady onAchievementsReady;

    public delegate void UserAuthenticated();
    public event UserAuthenticated onUserAuthenticated;

    /// <summary>
    /// Becomes true in fireOnAchievementsReady and is never reset here, so a late subscriber can
    /// read it instead of waiting for the event.
    /// </summary>
    public bool achievementsWasLoaded = false;

    private Hashtable _levelIdMapping = new Hashtable();
    private Hashtable _achievementIdMapping = new Hashtable();

    protected Hashtable friendsById = new Hashtable();
    protected List<FriendProfile> friends = new List<FriendProfile>();

    protected void fireOnUserAuthenticated()
    {
        if (onUserAuthenticated != null)
            onUserAuthenticated();
    }

    protected void fireOnAchievementsReady()
    {
        // Set before the handlers run, so they already see true.
        achievementsWasLoaded = true;

        if (onAchievementsReady != null)
            onAchievementsReady();
    }

    public virtual void authenticate()
    {
    }

    public virtual bool authenticated()
    {
        return false;
    }

    protected void addFriendScore(string id, long score)
    {
        FriendProfile profile = getFriendProfile(id);

        if (profile != null)
            profile.score = score;
    }

    protected void addFriendProfile(string id, string username, Texture2D image, long score = 0)
    {
        FriendProfile profile = getFriendProfile(id);

        // An existing profile keeps its original name and image, and only its score is overwritten
        // below.
        if (profile == null)
        {
            profile = new FriendProfile(id, username, image, score);
            friendsById.Add(id, profile);
            friends.Add(profile);
        }

        profile.score = score;
    }

    public virtual List<FriendProfile> getFriends()
    {
        return friends;
    }

    public FriendProfile getFriendProfile(string id)
    {
        // While signed out every lookup returns null, and an unknown id also returns null.
        if (!authenticated() || !friendsById.Contains(id))
            return null;

        return friendsById[id] as FriendProfile;
    }

    public virtual void reportAchievementProgress(string id, double progress)
    {
    }

    public virtual double getAchievementProgress(string id)
    {
        return 0;
    }

    public virtual void setHighscore(string levelId, float time)
    {
    }

    public virtual void openAchievements()
    {
    }

    public virtual void openScoreboard()
    {
    }

    public void addAchievementMap(string from, string to)
    {
        // Hashtable.Add throws on a repeated from key, so each name can be mapped only once.
        _achievementIdMapping.Add(from, to);
    }

    public void addLevelMap(string from, string to)
    {
        _levelIdMapping.Add(from, to);
    }

    protected string getLevelId(string levelId)
    {
        // A name with no mapping returns null from the Hashtable indexer.
        return _levelIdMapping[levelId] as string;
    }

    protected string getAchievementId(string achievementId)
    {
        return _achievementIdMapping[achievementId] as string;
    }
}
