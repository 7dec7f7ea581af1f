// Stand-in for the iOS game services plugin (Game Center): boards and players are those a test gives
// GameCenterManager. Answers come on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GCBoardTimeSpan { TODAY, WEEK, ALL_TIME }
public enum GCCollectionType { GLOBAL, FRIENDS }

public class ISN_Result
{
    public readonly bool IsSucceeded;

    public ISN_Result(bool succeeded) { IsSucceeded = succeeded; }
}

public static class GameCenterManager
{
    public static event Action<ISN_Result> OnScoresListLoaded;

    // Stand-in only: the service's boards and players by id; a test fills these.
    public static Dictionary<string, GCLeaderBoard> Boards = new Dictionary<string, GCLeaderBoard>();
    public static Dictionary<string, GameCenterPlayerTemplate> Players = new Dictionary<string, GameCenterPlayerTemplate>();

    static GameCenterManager()
    {
        Frames.OnReset += () =>
        {
            OnScoresListLoaded = null;
            Boards = new Dictionary<string, GCLeaderBoard>();
            Players = new Dictionary<string, GameCenterPlayerTemplate>();
        };
    }

    public static void loadScore(string leaderboardId, int from, int to, GCBoardTimeSpan span, GCCollectionType collection)
    {
        Console.WriteLine("Game Center: load scores " + from + "-" + to + " of " + leaderboardId);
        Frames.Later(() => OnScoresListLoaded?.Invoke(new ISN_Result(Boards.ContainsKey(leaderboardId))));
    }

    public static GCLeaderBoard GetLeaderBoard(string id)
    {
        return Boards.TryGetValue(id, out GCLeaderBoard board) ? board : null;
    }

    public static GameCenterPlayerTemplate GetPlayerById(string id)
    {
        return Players.TryGetValue(id, out GameCenterPlayerTemplate player) ? player : null;
    }
}

public class GCLeaderBoard
{
    // In rank order: the first is rank 1.
    public List<GCScore> scores = new List<GCScore>();

    public GCScore GetScore(int rank, GCBoardTimeSpan span, GCCollectionType collection)
    {
        return rank >= 1 && rank <= scores.Count ? scores[rank - 1] : null;
    }
}

public class GCScore
{
    public string playerId;
    public long score;

    public long GetLongScore() { return score; }
}

public class GameCenterPlayerTemplate
{
    public string playerId;
    public string displayName;
    public Texture2D avatar;
}
