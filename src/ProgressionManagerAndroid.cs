/*
 * Implements progression on Google Play Games through the GooglePlayConnection and
 * GooglePlayManager singletons, which signal completion through named events. The constructor maps
 * the game's level_1 names to Google Play ids. authenticate waits for player_connected and then
 * loads achievements and connected players. The players event triggers a request for friends' top
 * scores, and the reply builds the friend profiles. Achievements are reported only as unlocks,
 * never as partial progress.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class ProgressionManagerAndroid : ProgressionManagerAbstract
{
    private Hashtable _achievementsByName = new Hashtable();
    private float _lastFriendsScoreLoadTime;

    public ProgressionManagerAndroid()
    {
        string levelIdFull = "level_1";
        // getLevelId depends on this entry, and both the friend score loads and setHighscore pass
        // the mapped id to Google Play.
        addLevelMap(levelIdFull, "GPGS_LEADERBOARD_ID_LEVEL_1");

        string achievementPrefix = levelIdFull;
        // Every achievement name starts with level_1. reportAchievementProgress turns these keys
        // into the right-hand ids, and a key that is not listed maps to null.
        addAchievementMap(achievementPrefix + "_less_than_10_meters_x10", "GPGS_ACHIEVEMENT_ID_02");
        addAchievementMap(achievementPrefix + "_10_splits", "GPGS_ACHIEVEMENT_ID_03");
        addAchievementMap(achievementPrefix + "_10_falls_backward", "GPGS_ACHIEVEMENT_ID_05");
        addAchievementMap(achievementPrefix + "_10_falls_forward", "GPGS_ACHIEVEMENT_ID_06");
        addAchievementMap(achievementPrefix + "_saved_it", "GPGS_ACHIEVEMENT_ID_04");
        addAchievementMap(achievementPrefix + "_20_meter", "GPGS_ACHIEVEMENT_ID_07");
        addAchievementMap(achievementPrefix + "_50_meter", "GPGS_ACHIEVEMENT_ID_08");
        addAchievementMap(achievementPrefix + "_80_meter", "GPGS_ACHIEVEMENT_ID_09");
        addAchievementMap(achievementPrefix + "_100_club", "GPGS_ACHIEVEMENT_ID_10");
        addAchievementMap(achievementPrefix + "_200_club", "GPGS_ACHIEVEMENT_ID_11");
        addAchievementMap(achievementPrefix + "_300_club", "GPGS_ACHIEVEMENT_ID_12");
        addAchievementMap(achievementPrefix + "_more_than_20_meters_x3", "GPGS_ACHIEVEMENT_ID_24");
        addAchievementMap(achievementPrefix + "_more_than_50_meters_x3", "GPGS_ACHIEVEMENT_ID_23");
        addAchievementMap(achievementPrefix + "_more_than_100_meters_x3", "GPGS_ACHIEVEMENT_ID_25");
        addAchievementMap(achievementPrefix + "_more_than_20_meters_x5", "GPGS_ACHIEVEMENT_ID_14");
        addAchievementMap(achievementPrefix + "_more_than_50_meters_x5", "GPGS_ACHIEVEMENT_ID_15");
        addAchievementMap(achievementPrefix + "_more_than_100_meters_x5", "GPGS_ACHIEVEMENT_ID_16");
        addAchievementMap(achievementPrefix + "_100_falls", "GPGS_ACHIEVEMENT_ID_17");
        addAchievementMap(achievementPrefix + "_250_falls", "GPGS_ACHIEVEMENT_ID_18");
        addAchievementMap(achievementPrefix + "_500_falls", "GPGS_ACHIEVEMENT_ID_19");
        addAchievementMap(achievementPrefix + "_5_friend_beaten", "GPGS_ACHIEVEMENT_ID_20");
    }

    public override void authenticate()
    {
        // The listener is registered before connect, so it is already in place whenever the event
        // fires.
        SA_Singleton<GooglePlayConnection>.instance.addEventListener("player_connected", onPlayerConnected);
        SA_Singleton<GooglePlayConnection>.instance.connect();
    }

    private void onPlayerConnected()
    {
        // Because the handler removes itself first, it runs once per authenticate call.
        SA_Singleton<GooglePlayConnection>.instance.removeEventListener("player_connected", onPlayerConnected);

        // Each listener is added before its load starts, for the same reason as in authenticate.
        SA_Singleton<GooglePlayManager>.instance.addEventListener("achievements_loaded", onAchievementsLoaded);
        SA_Singleton<GooglePlayManager>.instance.loadAchievements();

        SA_Singleton<GooglePlayManager>.instance.addEventListener("players_loaded", onFriendsLoaded);
        SA_Singleton<GooglePlayManager>.instance.loadConnectedPlayers();

        // This fires as soon as the connection exists, before the achievement and player loads
        // have finished.
        fireOnUserAuthenticated();
    }

    public override bool authenticated()
    {
        return (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED);
    }

    private void onFriendsLoaded()
    {
        loadFriendsScoresLevel1();
    }

    private void loadFriendsScoresLevel1()
    {
        _lastFriendsScoreLoadTime = Time.time;

        // A listener is added on every load, and the reply handler removes it once.
        SA_Singleton<GooglePlayManager>.instance.addEventListener("score_request_received", onFriendScoresLevel1Loaded);
        // Requests at most 25 all-time scores from friends on the mapped level_1 leaderboard.
        SA_Singleton<GooglePlayManager>.instance.loadTopScores(getLevelId("level_1"), GPBoardTimeSpan.ALL_TIME, GPCollectionType.FRIENDS, 25);
    }

    private void onFriendScoresLevel1Loaded()
    {
        SA_Singleton<GooglePlayManager>.instance.removeEventListener("score_request_received", onFriendScoresLevel1Loaded);

        string levelId = getLevelId("level_1");

        GPLeaderBoard leaderboard = SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(levelId);
        List<string> friendsList = SA_Singleton<GooglePlayManager>.instance.friendsList;
        int count = friendsList.Count;
        string id;
        GooglePlayerTemplate player = null;
        GPScore score = null;

        for (int i = 0; i < count; i++)
        {
            id = friendsList[i];
            player = SA_Singleton<GooglePlayManager>.instance.GetPlayerById(id);
            // A friend is skipped when the manager has no player record or no friend score for
            // that player.
            score = player != null ? leaderboard.GetScoreByPlayerId(player.playerId, GPBoardTimeSpan.ALL_TIME, GPCollectionType.FRIENDS) : null;

            if (player != null && score != null)
            {
                // New friends get a name, an icon and a score, while friends seen before only have
                // their score updated.
                addFriendProfile(id, player.name, player.icon, score.score);
            }
        }
    }

    override public List<FriendProfile> getFriends()
    {
        if (!authenticated())
            return null;

        float diff = Time.time - _lastFriendsScoreLoadTime;

        // A call made more than 120 seconds after the last load starts a new request and returns
        // the current list in the meantime.
        if (diff > 120) // alle 2 minuten neu laden
            loadFriendsScoresLevel1();

        return friends;
    }

    private void onAchievementsLoaded()
    {
        SA_Singleton<GooglePlayManager>.instance.removeEventListener("achievements_loaded", onAchievementsLoaded);
        Dictionary<string, GPAchievement> achievements = SA_Singleton<GooglePlayManager>.instance.achievements;
        GPAchievement achievement;

        foreach (KeyValuePair<string, GPAchievement> pair in achievements)
        {
            achievement = pair.Value;

            // Entries are replaced by id, so a reload does not trigger Hashtable.Add's
            // duplicate-key exception.
            if (_achievementsByName.ContainsKey(achievement.id))
                _achievementsByName.Remove(achievement.id);

            _achievementsByName.Add(achievement.id, achievement);
        }

        fireOnAchievementsReady();
    }

    public override double getAchievementProgress(string id)
    {
        GPAchievement achievement = _achievementsByName[id] as GPAchievement;

        if (achievement == null)
            return 0;

        // Progress is all or nothing here: an unlocked achievement reads as 100, and anything
        // else, including an id that is not cached, reads as 0.
        if (achievement.state == GPAchievementState.STATE_UNLOCKED)
            return 100;

        return 0;
    }

    public override void reportAchievementProgress(string id, double progress)
    {
        // The game-side key is translated first, so the cache lookup and the report both use the
        // Google Play id.
        id = getAchievementId(id);

        if (progress > 100)
            progress = 100;

        if (!authenticated())
            return;

        GPAchievement achievement = _achievementsByName[id] as GPAchievement;

        // Only a full unlock is sent: a progress of 80 does nothing, while 150 is clamped to 100
        // and unlocks a cached achievement that is still locked.
        if (achievement != null && achievement.state != GPAchievementState.STATE_UNLOCKED && progress >= 100)
        {
            SA_Singleton<GooglePlayManager>.instance.reportAchievementById(id);
        }
    }

    public override void openAchievements()
    {
        //This shows all achievements
        if (authenticated())
            SA_Singleton<GooglePlayManager>.instance.showAchievementsUI();
    }

    public override void openScoreboard()
    {
        if (authenticated())
            SA_Singleton<GooglePlayManager>.instance.showLeaderBoardsUI();
    }

    public override void setHighscore(string levelId, float time)
    {
        SaveDataManager.getInstance().system.setFloatIfHigher("highscore_" + levelId, time);

        if (authenticated())
        {
            // Scores are sent in hundredths of a second, so 12.34 becomes 1234.
            long newTime = Convert.ToInt64(time * 100.0f);

            // levelId is translated through the level map before it is submitted.
            SA_Singleton<GooglePlayManager>.instance.submitScoreById(getLevelId(levelId), newTime);
        }
    }
}
