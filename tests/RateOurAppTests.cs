/*
 * Checks the rate-our-app prompt: each level start adds one to a PlayerPrefs counter, and a count
 * past 248 shows the popup, whose now, later and never buttons give a golden gift and open the
 * store, push the count back, or end the asking.
 */
using UnityEngine;
using Xunit;

public class RateOurAppTests : World
{
    const string N = "settings-ratebox-progress";
    static int count { get { return PlayerPrefs.GetInt(N); } }
    static GameObject popup { get { return GameObject.Find("rate-popup(Clone)"); } }

    GameObject rate;

    /// <summary>
    /// rate is looked up before the first level start, which can remove it.
    /// </summary>
    void start(int stored)
    {
        PlayerPrefs.SetInt(N, stored);
        Frames.Load(BootScene.build);
        rate = GameObject.Find("RateOurApp");
        seconds(1);
    }

    static void restart()
    {
        ManagerTransition.script.loadNewLevel("level_1");
        seconds(1);
    }

    static void tap(string button) { clickOn(popup.transform.Find(button).gameObject); }

    [Fact]
    public void LevelStartsCountAcrossRunsPast248TheyAskAndNowGivesAGoldenGiftTheStoreAndTheGifts()
    {
        start(247);
        Assert.Equal(248, count);
        Assert.False(popup);
        restart();
        Assert.Equal(249, count);

        tap("now");
        seconds(1);
        Assert.False(popup);
        Assert.Equal(1, PlayerPrefs.GetInt("gifts_golden"));
        Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=com.example.game", printed);
        Assert.Equal("gift_unwrapping", Application.loadedLevelName);
    }

    [Fact]
    public void LaterAsksAgainFiftyLevelStartsLater()
    {
        start(248);
        tap("later");
        Frames.Run(1f / 30f);
        Assert.False(popup);
        // Later sets 199, so 49 starts reach 248 and the 50th makes 249 and asks again.
        Assert.Equal(199, count);
        for (int i = 0; i < 49; i++) restart();
        Assert.Equal(248, count);
        Assert.False(popup);
        restart();
        Assert.True(popup);
    }

    [Theory, InlineData(248), InlineData(249)]
    public void NeverOrACountPast248AtStartEndsTheAsking(int stored)
    {
        start(stored);
        // With 248 the boot start makes 249 and never is tapped; 249 stored is already past 248 at
        // start. Either way the count stops and RateOurApp is gone.
        if (stored == 248) tap("never");
        restart();
        Assert.Equal(249, count);
        Assert.False(popup);
        Assert.False(rate);
        Assert.DoesNotContain("Open URL", printed);
    }
}
