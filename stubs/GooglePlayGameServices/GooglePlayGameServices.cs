// Stand-in for the Google Play game services plugin: connect signs in; achievements, players and scores
// are those a test gives the manager; submitted scores and unlocked achievements are kept.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }
public enum GPAchievementState { STATE_UNLOCKED, STATE_REVEALED, STATE_HIDDEN }
public enum GPBoardTimeSpan { ALL_TIME, TODAY, WEEK }
public enum GPCollectionType { GLOBAL, FRIENDS }

public class SA_Singleton<T> where T : new()
{
    static T _instance;

    static SA_Singleton() { Frames.OnReset += () => _instance = default(T); }

    public static T instance
    {
        get
        {
            if (_instance == null) _instance = new T();
            return _instance;
        }
    }
}

public class SA_EventDispatcher
{
    Dictionary<string, List<Action>> _listeners = new Dictionary<string, List<Action>>();

    public void addEventListener(string name, Action listener)
    {
        if (!_listeners.ContainsKey(name)) _listeners[name] = new List<Action>();
        _listeners[name].Add(listener);
    }

    public void removeEventListener(string name, Action listener)
    {
        if (_listeners.ContainsKey(name)) _listeners[name].Remove(listener);
    }

    protected void dispatch(string name)
    {
        if (_listeners.ContainsKey(name))
            foreach (Action listener in _listeners[name].ToArray()) listener();
    }
}

public class GooglePlayConnection : SA_EventDispatcher
{
    public static GPConnectionState state;

    static GooglePlayConnection() { Frames.OnReset += () => state = GPConnectionState.STATE_UNCONFIGURED; }

    public void connect()
    {
        Console.WriteLine("Google Play: connect");
        Frames.Later(() =>
        {
            state = GPConnectionState.STATE_CONNECTED;
            Console.WriteLine("Google Play: connected");
            dispatch("player_connected");
        });
    }
}

public class GooglePlayManager : SA_EventDispatcher
{
    public const string LOCAL_PLAYER_ID = "local-user";

    // Stand-in only: what the service holds; a test fills these.
    public Dictionary<string, GPAchievement> serverAchievements = new Dictionary<string, GPAchievement>();
    public Dictionary<string, GooglePlayerTemplate> players = new Dictionary<string, GooglePlayerTemplate>();
    public Dictionary<string, GPLeaderBoard> leaderBoards = new Dictionary<string, GPLeaderBoard>();

    public Dictionary<string, GPAchievement> achievements = new Dictionary<string, GPAchievement>();
    public List<string> friendsList = new List<string>();

    public void loadAchievements()
    {
        Console.WriteLine("Google Play: load achievements");
        Frames.Later(() =>
        {
            achievements = new Dictionary<string, GPAchievement>(serverAchievements);
            dispatch("achievements_loaded");
        });
    }

    public void loadConnectedPlayers()
    {
        Console.WriteLine("Google Play: load players");
        Frames.Later(() =>
        {
            friendsList = new List<string>(players.Keys);
            dispatch("players_loaded");
        });
    }

    /// <summary>
    /// Nothing is fetched here: the event fires with leaderBoards unchanged, while the plugin first
    /// loads up to maxResults scores from the service.
    /// </summary>
    public void loadTopScores(string leaderboardId, GPBoardTimeSpan span, GPCollectionType collection, int maxResults)
    {
        Console.WriteLine("Google Play: load top scores of " + leaderboardId);
        Frames.Later(() => dispatch("score_request_received"));
    }

    public GPLeaderBoard GetLeaderBoard(string id)
    {
        return leaderBoards.TryGetValue(id, out GPLeaderBoard board) ? board : null;
    }

    public GooglePlayerTemplate GetPlayerById(string id)
    {
        return players.TryGetValue(id, out GooglePlayerTemplate player) ? player : null;
    }

    public void reportAchievementById(string id)
    {
        Console.WriteLine("Google Play: unlock achievement " + id);
        if (serverAchievements.TryGetValue(id, out GPAchievement achievement))
            achievement.state = GPAchievementState.STATE_UNLOCKED;
    }

    public void submitScoreById(string leaderboardId, long score)
    {
        Console.WriteLine("Google Play: score " + score + " on " + leaderboardId);
        GPLeaderBoard board = GetLeaderBoard(leaderboardId);
        if (board == null) leaderBoards[leaderboardId] = board = new GPLeaderBoard();
        board.scores.RemoveAll(s => s.playerId == LOCAL_PLAYER_ID);
        board.scores.Add(new GPScore { playerId = LOCAL_PLAYER_ID, score = score });
    }

    /// <summary>
    /// Both only print here; the plugin opens the Google Play achievements and leaderboards
    /// screens.
    /// </summary>
    public void showAchievementsUI() { Console.WriteLine("Google Play: showing the achievements"); }
    public void showLeaderBoardsUI() { Console.WriteLine("Google Play: showing the leaderboards"); }
}

public class GPLeaderBoard
{
    public List<GPScore> scores = new List<GPScore>();

    public GPScore GetScoreByPlayerId(string playerId, GPBoardTimeSpan span, GPCollectionType collection)
    {
        // Span and collection are ignored here, so every span and collection give the same score;
        // the plugin answers for the span and collection asked.
        return scores.Find(s => s.playerId == playerId);
    }
}

public class GPScore
{
    public string playerId;
    public long score;
}

public class GPAchievement
{
    public string id;
    public GPAchievementState state = GPAchievementState.STATE_REVEALED;
}

public class GooglePlayerTemplate
{
    public string playerId;
    public string name;
    public Texture2D icon;
}
