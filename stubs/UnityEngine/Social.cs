// Stand-in for the game engine's social API (UnityEngine.SocialPlatforms): Social over ISocialPlatform,
// and a plain local platform as the default: sign-in succeeds, friends are those a test gives it, and
// reported scores and achievement progress are kept in memory. Answers come on the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
        string userName { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        IUserProfile[] friends { get; }
        void Authenticate(Action<bool> callback);
        void LoadFriends(Action<bool> callback);
    }

    public interface IScore
    {
        string leaderboardID { get; }
        string userID { get; }
        long value { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        IScore[] scores { get; }
        void SetUserFilter(string[] userIDs);
        void LoadScores(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
        void ReportProgress(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void LoadAchievements(Action<IAchievement[]> callback);
        IAchievement CreateAchievement();
        ILeaderboard CreateLeaderboard();
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadScores(ILeaderboard board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    public static class Social
    {
        static ISocialPlatform _active;

        static Social() { Frames.OnReset += () => _active = null; }

        public static ISocialPlatform Active
        {
            get { return _active ?? (_active = new LocalSocialPlatform()); }
            set { _active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
        public static IAchievement CreateAchievement() { return Active.CreateAchievement(); }
        public static ILeaderboard CreateLeaderboard() { return Active.CreateLeaderboard(); }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }

    public static class GameCenter
    {
        public static class GameCenterPlatform
        {
            public static void ShowDefaultAchievementCompletionBanner(bool value)
            {
                // Only prints, unlike Unity, which sets whether Game Center shows its own banner
                // when an achievement completes.
                Console.WriteLine("Achievement banners " + (value ? "on" : "off"));
            }
        }
    }

    public class UserProfile : IUserProfile
    {
        public string id { get; set; }
        public string userName { get; set; }
        public Texture2D image { get; set; }
    }

    public class Score : IScore
    {
        public string leaderboardID { get; set; }
        public string userID { get; set; }
        public long value { get; set; }
    }

    /// <summary>The plain local platform. A test gives it friends and their scores.</summary>
    public class LocalSocialPlatform : ISocialPlatform
    {
        public List<IUserProfile> friends = new List<IUserProfile>();
        public List<IScore> scores = new List<IScore>();
        Dictionary<string, double> _progress = new Dictionary<string, double>();
        LocalUser _user;

        public LocalSocialPlatform() { _user = new LocalUser(this); }

        public ILocalUser localUser { get { return _user; } }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            var list = new List<IAchievement>();
            foreach (var pair in _progress)
                list.Add(new Achievement(this) { id = pair.Key, percentCompleted = pair.Value });
            Frames.Later(() => callback(list.ToArray()));
        }

        public IAchievement CreateAchievement() { return new Achievement(this); }
        public ILeaderboard CreateLeaderboard() { return new Leaderboard(this); }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Console.WriteLine("Achievement " + achievementID + " at " + progress + "%");
            _progress[achievementID] = progress;
            Frames.Later(() => callback(true));
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("Score " + score + " on " + board);
            scores.Add(new Score { leaderboardID = board, userID = _user.id, value = score });
            Frames.Later(() => callback(true));
        }

        public void LoadScores(ILeaderboard board, Action<bool> callback)
        {
            Leaderboard l = (Leaderboard)board;
            l.scores = scores.FindAll(s => s.leaderboardID == l.id && (l.filter == null || Array.IndexOf(l.filter, s.userID) >= 0)).ToArray();
            Frames.Later(() => callback(true));
        }

        public void ShowAchievementsUI() { Console.WriteLine("Showing the achievements"); }
        public void ShowLeaderboardUI() { Console.WriteLine("Showing the leaderboards"); }

        class LocalUser : ILocalUser
        {
            LocalSocialPlatform _platform;
            public LocalUser(LocalSocialPlatform platform) { _platform = platform; }
            public string id { get { return "local-user"; } }
            public string userName { get { return "Local User"; } }
            public Texture2D image { get { return null; } }
            public bool authenticated { get; private set; }
            public IUserProfile[] friends { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                Frames.Later(() =>
                {
                    authenticated = true;
                    Console.WriteLine("Signed in as " + userName);
                    callback(true);
                });
            }

            public void LoadFriends(Action<bool> callback)
            {
                Frames.Later(() =>
                {
                    friends = _platform.friends.ToArray();
                    callback(true);
                });
            }
        }

        class Leaderboard : ILeaderboard
        {
            LocalSocialPlatform _platform;
            internal string[] filter;
            public Leaderboard(LocalSocialPlatform platform) { _platform = platform; }
            public string id { get; set; }
            public IScore[] scores { get; set; } = new IScore[0];
            public void SetUserFilter(string[] userIDs) { filter = userIDs; }
            public void LoadScores(Action<bool> callback) { _platform.LoadScores(this, callback); }
        }

        class Achievement : IAchievement
        {
            LocalSocialPlatform _platform;
            public Achievement(LocalSocialPlatform platform) { _platform = platform; }
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed { get { return percentCompleted >= 100; } }
            public void ReportProgress(Action<bool> callback) { _platform.ReportProgress(id, percentCompleted, callback); }
        }
    }
}
