/*
 * Checks sign-in, friends' scores, achievements and highscores through the manager that
 * ProgressionManager.getInstance picks: Google Play with nothing set, Amazon GameCircle by device
 * model, iOS by platform and samples in the editor. Fake services are filled first, signIn signs
 * in with save data initialised, and asserts read the printed log, the service's scores and the
 * local save. The iOS friends leaderboard loader and the scaling of friend avatars are checked
 * too.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class ProgressionTests : World
{
    const string Board = "GPGS_LEADERBOARD_ID_LEVEL_1";

    static GooglePlayManager gp { get { return SA_Singleton<GooglePlayManager>.instance; } }

    /// <summary>
    /// Counts literal occurrences of s in the printed log; Escape keeps characters such as '.' from
    /// acting as regex syntax.
    /// </summary>
    int count(string s) { return Regex.Matches(printed, Regex.Escape(s)).Count; }

    static float saved() { return SaveDataManager.getInstance().system.getFloat("highscore_level_1"); }

    /// <summary>
    /// The flag passes through a local because a lambda cannot capture a ref parameter; it is
    /// copied out after 0.1 s has run.
    /// </summary>
    static ProgressionManagerAbstract signIn(ref bool signedIn)
    {
        SaveDataManager.getInstance().init();
        ProgressionManagerAbstract pm = ProgressionManager.getInstance();
        bool s = false;
        pm.onUserAuthenticated += () => s = true;
        pm.authenticate();
        seconds(0.1f);
        signedIn = s;
        return pm;
    }

    [Fact]
    public void GooglePlaySignsInLoadsAchievementsUnlocksAtFullProgressAndSubmitsHundredths()
    {
        gp.serverAchievements["GPGS_ACHIEVEMENT_ID_07"] = new GPAchievement { id = "GPGS_ACHIEVEMENT_ID_07" };
        gp.players["f1"] = new GooglePlayerTemplate { playerId = "f1", name = "Fay" };
        gp.players["f2"] = new GooglePlayerTemplate { playerId = "f2", name = "Gus" };
        // f1 is the only player with a score on the level_1 board, and getFriends must give f1
        // alone, not f2.
        gp.leaderBoards[Board] = new GPLeaderBoard { scores = { new GPScore { playerId = "f1", score = 1500 } } };
        bool signedIn = false;
        ProgressionManagerAbstract pm = signIn(ref signedIn);

        Assert.IsType<ProgressionManagerAndroid>(pm);
        Assert.True(signedIn && pm.authenticated() && pm.achievementsWasLoaded);
        FriendProfile f = Assert.Single(pm.getFriends());
        Assert.Equal(("f1", "Fay", 1500L), (f.id, f.username, f.score));

        // Game key level_1_20_meter maps to GPGS_ACHIEVEMENT_ID_07, and 100 is full progress, so
        // it unlocks.
        pm.reportAchievementProgress("level_1_20_meter", 100);
        Assert.Contains("unlock achievement GPGS_ACHIEVEMENT_ID_07", printed);
        Assert.Equal(100, pm.getAchievementProgress("GPGS_ACHIEVEMENT_ID_07"));

        pm.setHighscore("level_1", 12.5f);
        Assert.Equal(12.5f, saved());
        // 12.5 is sent in hundredths, 12.5 × 100 = 1250, under the signed-in id local-user.
        Assert.Contains(gp.leaderBoards[Board].scores, s => s.playerId == "local-user" && s.score == 1250);

        // Friends' scores are asked for again once 2 minutes have passed.
        gp.leaderBoards[Board].scores[0].score = 1600;
        // 121 s passes the 2-minute mark, so getFriends asks again and the same FriendProfile f
        // picks up 1600.
        seconds(121);
        pm.getFriends();
        seconds(0.1f);
        Assert.Equal(1600, f.score);
    }

    [Fact]
    public void GooglePlayMapsGameKeysToTheirPlatformIdsAndSendsOnlyFullUnlocksWhenSignedIn()
    {
        foreach (string id in new[] { "GPGS_ACHIEVEMENT_ID_07", "GPGS_ACHIEVEMENT_ID_19" })
            gp.serverAchievements[id] = new GPAchievement { id = id };
        SaveDataManager.getInstance().init();
        ProgressionManagerAbstract pm = ProgressionManager.getInstance();

        // Signed out: nothing reaches the service, the highscore is still saved.
        Assert.Null(pm.getFriends());
        pm.reportAchievementProgress("level_1_500_falls", 100);
        pm.setHighscore("level_1", 9f);
        Assert.Equal(9f, saved());
        Assert.DoesNotContain("unlock", printed);
        Assert.DoesNotContain("score", printed);

        pm.authenticate();
        seconds(0.1f);
        // 99 is short of full and unlocks nothing; 150 unlocks ID_19, and the 100 after it sends
        // no second unlock.
        pm.reportAchievementProgress("level_1_20_meter", 99);
        Assert.DoesNotContain("unlock", printed);
        pm.reportAchievementProgress("level_1_500_falls", 150);
        pm.reportAchievementProgress("level_1_500_falls", 100);
        Assert.Equal(1, count("unlock achievement GPGS_ACHIEVEMENT_ID_19"));
        Assert.Equal(1, count("unlock"));
    }

    // Signs in on a local social platform with friend f1 (score 42000) and achievement "a" at 50%,
    // then checks friends' scores and that progress is reported only when it rises.
    ProgressionManagerAbstract social(LocalSocialPlatform p)
    {
        p.friends.Add(new UserProfile { id = "f1", userName = "Fay" });
        p.scores.Add(new Score { leaderboardID = "level_1", userID = "f1", value = 42000 });
        // Puts achievement a at 50% on the platform before sign-in; the callback is ignored and a
        // frame is run after it.
        p.ReportProgress("a", 50, _ => { });
        Frames.Run(1f / 30f);
        bool signedIn = false;
        ProgressionManagerAbstract pm = signIn(ref signedIn);

        Assert.True(signedIn && pm.authenticated() && pm.achievementsWasLoaded);
        FriendProfile f = Assert.Single(pm.getFriends());
        Assert.Equal(("f1", "Fay", 42000L), (f.id, f.username, f.score));
        Assert.Equal(50, pm.getAchievementProgress("a"));
        // 40 is below the stored 50 and is not sent; of 150 and 100, a single report at 100%
        // reaches the log.
        pm.reportAchievementProgress("a", 40);
        pm.reportAchievementProgress("a", 150);
        pm.reportAchievementProgress("a", 100);
        Assert.DoesNotContain("a at 40%", printed);
        Assert.Equal(1, count("Achievement a at 100%"));
        pm.setHighscore("level_1", 12.5f);
        Assert.Equal(12.5f, saved());
        return pm;
    }

    [Fact]
    public void AmazonSignsInOnGameCircleGivesFriendsScoresAndReportsMilliseconds()
    {
        // This device model selects the Amazon manager, which makes GameCircle the active platform
        // and sends 12.5 as 12500 milliseconds.
        SystemInfo.deviceModel = "Amazon Kindle Fire";
        Assert.IsType<ProgressionManagerAmazon>(social((LocalSocialPlatform)GameCircleSocial.Instance));
        Assert.Same(GameCircleSocial.Instance, Social.Active);
        Assert.Contains("Score 12500 on level_1", printed);
    }

    [Fact]
    public void IOSSignsInOnTheSocialPlatformGivesFriendsScoresAndReportsHundredths()
    {
        // On iPhone the same 12.5 goes out in hundredths, 1250.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.IsType<ProgressionManagerIOS>(social((LocalSocialPlatform)Social.Active));
        Assert.Contains("Score 1250 on level_1", printed);
    }

    [Fact]
    public void EditorHasThreeSampleFriendsAndSignsInAtOnce()
    {
        // In the editor authenticate completes with no frame run, and friends come from a fixed
        // sample list.
        Application.isEditor = true;
        ProgressionManagerAbstract pm = ProgressionManager.getInstance();
        bool signedIn = false;
        pm.onUserAuthenticated += () => signedIn = true;
        pm.authenticate();

        Assert.IsType<ProgressionManagerEditor>(pm);
        Assert.True(signedIn && pm.achievementsWasLoaded);
        Assert.Equal(new[] { "Alex Sample 1200", "Jamie Example 3100", "Robin Placeholder 4400" },
            pm.getFriends().Select(f => f.username + " " + f.score));
    }

    [Fact]
    public void IOSFriendsLeaderboardReadsRanksOneToThirtyAndIsReleasedOnFailureToo()
    {
        GCLeaderBoard board = new GCLeaderBoard();
        // 31 scores from 10 to 310; only ranks 1 to 30 are read, so p31 drops out and p30 holds
        // 300.
        for (int i = 1; i <= 31; i++)
            board.scores.Add(new GCScore { playerId = "p" + i, score = i * 10 });
        GameCenterManager.Boards["level_1"] = board;
        // Only p1 and p30 have player records, so only Ann and Zed reach the shared friends
        // collection.
        GameCenterManager.Players["p1"] = new GameCenterPlayerTemplate { playerId = "p1", displayName = "Ann" };
        GameCenterManager.Players["p30"] = new GameCenterPlayerTemplate { playerId = "p30", displayName = "Zed" };
        CollectionFriends friends = new CollectionFriends();
        CollectionScoresIOS scores = new CollectionScoresIOS(friends, "level_1");
        bool released = false;
        scores.onReloaded += () => released = true;
        scores.load();
        Frames.Run(1f / 30f);

        Assert.True(released);
        Assert.Equal(30, scores.scores.Count);
        Assert.Equal(300, scores.scores["p30"]);
        Assert.Equal(new[] { "Ann", "Zed" }, friends.profiles.Values.Select(p => p.username).OrderBy(n => n));

        // A board that does not exist still raises onReloaded, with no scores, and the first
        // collection's handler is not called again.
        CollectionScoresIOS missing = new CollectionScoresIOS(friends, "level_9");
        released = false;
        bool missingReleased = false;
        missing.onReloaded += () => missingReleased = true;
        missing.load();
        Frames.Run(1f / 30f);
        Assert.True(missingReleased);
        Assert.False(released);
        Assert.Empty(missing.scores);
    }

    [Fact]
    public void FriendAvatarIsScaledBilinearlyTo60WideKeepingItsAspect()
    {
        Texture2D image = new Texture2D(120, 90);
        Color[] px = new Color[120 * 90];
        for (int i = 0; i < px.Length; i++)
            px[i] = new Color(i % 120 / 119f, i / 120 / 89f, 0);
        image.SetPixels(px);

        FriendProfile late = new FriendProfile("f", "Fay", null, 0);
        Assert.Null(late.getSprite());
        late.image = image;
        Sprite sprite = late.getSprite();

        Assert.Same(image, sprite.texture);
        Assert.Equal((60f, 45f), (sprite.rect.width, sprite.rect.height));
        // Pixel (30, 22) of the 60×45 result: bilinear scaling maps column 30 of 0..59 onto
        // 0..119, giving red 30/59, and row 22 of 0..44 gives green 22/44.
        Color c = image.GetPixels()[22 * 60 + 30];
        Assert.Equal(30 / 59f, c.r, 4);
        Assert.Equal(22 / 44f, c.g, 4);
        // An image passed to the constructor yields a sprite at once.
        Assert.NotNull(new FriendProfile("g", "Gus", new Texture2D(120, 90), 0).getSprite());
    }
}
