/*
 * Implements progression over Unity's Social API, using whichever platform Social.Active already
 * holds, and turns on Game Center's default completion banner once achievements load. Sign-in runs
 * processAuthentication, which starts the achievement and friend loads. The friend list drives a
 * level_1 leaderboard query limited to those ids, and the returned scores update the shared
 * profiles. Achievement objects are cached by id for progress reporting, and highscores go to
 * local save data and, when signed in, to the leaderboard.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.SocialPlatforms;

public class ProgressionManagerIOS : ProgressionManagerAbstract
{
    private Hashtable _achievementsByName = new Hashtable();
    private ILeaderboard _friendLeaderboard;
    private float _lastFriendsScoreLoadTime;

    public ProgressionManagerIOS()
    {
    }

    public override void authenticate()
    {
        Social.localUser.Authenticate(processAuthentication);
    }

    private void processAuthentication(bool success)
    {
        // Being already signed in counts as success even when the callback reports failure.
        if (success || authenticated())
        {
            Social.LoadAchievements(onAchievementsLoaded);
            Social.localUser.LoadFriends(onFriendsLoaded);
        }
        else
        {
        }

        // Listeners hear this on both success and failure, so they need authenticated() to tell
        // the two apart.
        fireOnUserAuthenticated();
    }

    public override bool authenticated()
    {
        return Social.localUser.authenticated;
    }

    private void onFriendsLoaded(bool success)
    {
        loadFriendsScoresLevel1();
    }

    private void loadFriendsScoresLevel1()
    {
        // The time is recorded before the guards below, so an empty or missing friend list still
        // resets the two-minute timer in getFriends.
        _lastFriendsScoreLoadTime = Time.time;
        if (Social.localUser == null)
            return;
        if (Social.localUser.friends == null)
            return;
        if (Social.localUser.friends.Length == 0)
            return;
        
        IUserProfile[] users = Social.localUser.friends;
        IUserProfile user = null;
        int count = users.Length;
        string[] ids = new string[count];

        for (int i = 0; i < count; i++)
        {
            user = users[i];
            // Profiles start with a score of 0, and the leaderboard reply fills in the real scores
            // later.
            addFriendProfile(user.id, user.userName, user.image, 0);

            ids[i] = user.id;
        }

        _friendLeaderboard = Social.CreateLeaderboard();
        if (_friendLeaderboard != null)
        {
            _friendLeaderboard.id = "level_1";
            _friendLeaderboard.SetUserFilter(ids);
            _friendLeaderboard.LoadScores(onFriendScoresLevel1Loaded);
        }
    }

    private void onFriendScoresLevel1Loaded(bool success)
    {
        if (!success)
            return;

        // Each score updates a profile added earlier, and addFriendScore ignores unknown user ids.
        IScore[] scores = _friendLeaderboard.scores;
        int count = scores.Length;
        IScore score = null;

        for (int i = 0; i < count; i++)
        {
            score = scores[i];

            addFriendScore(score.userID, score.value);
        }
    }
    

    public override List<FriendProfile> getFriends()
    {
        if (!authenticated())
            return null;

        // Example: a load at 30 s and a call at 100 s give a difference of 70, so no reload
        // happens.
        float diff = Time.time - _lastFriendsScoreLoadTime;

        if (diff > 120) // alle 2 minuten neu laden
            loadFriendsScoresLevel1();

        return friends;
    }
    
    private void onAchievementsLoaded(IAchievement[] achievements)
    {
        GameCenter.GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);

        int count = achievements.Length;
        IAchievement achievement;
        for (int i = 0; i < count; i++)
        {
            achievement = achievements[i];

            // A reload replaces cached entries instead of failing on a duplicate key.
            if (_achievementsByName.ContainsKey(achievement.id))
                _achievementsByName.Remove(achievement.id);

            _achievementsByName.Add(achievement.id, achievement);
        }

        fireOnAchievementsReady();
    }

    public override double getAchievementProgress(string id)
    {
        IAchievement achievement = _achievementsByName[id] as IAchievement;
        // Unknown ids read as 0 percent.
        return (achievement != null) ? achievement.percentCompleted : 0;
    }

    public override void reportAchievementProgress(string id, double progress)
    {
        if (progress > 100)
            progress = 100;

        if (!authenticated())
            return;

        IAchievement achievement = _achievementsByName[id] as IAchievement;

        // The first report for an uncached id creates the achievement locally at 0 percent and
        // caches it.
        if (achievement == null)
        {
            achievement = Social.CreateAchievement();
            achievement.id = id;
            achievement.percentCompleted = 0;

            _achievementsByName.Add(id, achievement);
        }
        else if (progress <= achievement.percentCompleted)
        {
            // Progress never goes backwards or repeats: with 50 stored, a report of 50 or less
            // stops here.
            return;
        }

        // An achievement that is completed, or already at 100, is left alone.
        if (!achievement.completed && achievement.percentCompleted != 100)
        {
            achievement.percentCompleted = progress;
            achievement.ReportProgress(onProgressReported);
        }
    }

    public override void openAchievements()
    {
        //This shows all achievements
        if (authenticated())
            Social.ShowAchievementsUI();
    }

    public override void openScoreboard()
    {
        if (authenticated())
            Social.ShowLeaderboardUI();
    }

    public override void setHighscore(string levelId, float time)
    {
        SaveDataManager.getInstance().system.setFloatIfHigher("highscore_" + levelId, time);

        if (authenticated())
        {
            // Times are sent in hundredths of a second, so 12.34 becomes 1234, rounded by
            // Convert.ToInt64.
            long newTime = Convert.ToInt64(time * 100.0f);

            // levelId is used directly as the leaderboard id, with no mapping.
            Social.ReportScore(newTime, levelId, onProgressReported);
        }
    }

    private void onProgressReported(bool result)
    {
    }
}
