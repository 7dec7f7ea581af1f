/*
 * Drives the ad code through the booted scene: a play-time counter under N grows while a level
 * runs, and at 100 the next character added shows an interstitial through Leadbolt and stops
 * walking until the ad closes or fails. Tests also cover choosing between weighted providers, a
 * bought no-ads flag read from PlayerPrefs or from the Amazon Whispersync cloud, and ten rewarded
 * videos a day, checking the printed log, the counter and canWalk.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using AppTrackerUnitySDK;
using UnityEngine;
using Xunit;

public class AdsTests : World
{
    const string N = "ads-inter-spawn-counter";
    static int count { get { return PlayerPrefs.GetInt(N); } }

    /// <summary>
    /// Builds an interstitial provider prefab whose useProperbility is the given weight; a test
    /// passes weights 5, 20 and 5 and then checks which "(Clone)" instance exists.
    /// </summary>
    static GameObject provider(string name, float weight)
    {
        GameObject g = Frames.Prefab(new GameObject(name));
        g.AddComponent<InterstitialBanners>().useProperbility = weight;
        g.AddComponent<InterstitialSpawner>();
        return g;
    }

    // The boot scene with other ad providers.
    static void bootWith(params GameObject[] providers)
    {
        // ContinuousAds' private systems list is replaced inside the scene builder, so these
        // providers take the place of the scene's own before the one 1/30 s frame runs.
        Frames.Load(() =>
        {
            BootScene.build();
            setField(GameObject.Find("ContinuousAds").GetComponent<ContinuousAds>(), "systems",
                new List<GameObject>(providers));
        });
        Frames.Run(1f / 30f);
    }

    /// <summary>
    /// The counter is put at the 100 that would trigger an ad, yet after a character is added it
    /// stays at 100, nothing is shown and walking stays on.
    /// </summary>
    void noAdsAfterALevelStart()
    {
        PlayerPrefs.SetInt(N, 100);
        seconds(2);
        add<Character>("character");
        seconds(0.1f);
        Assert.Equal(100, count);
        Assert.DoesNotContain("Leadbolt: show", printed);
        Assert.True(Character.script.canWalk());
    }

    [Fact]
    public void TheHeaviestProviderRunsAndOneWhoseCacheFailsGivesWayToTheNext()
    {
        bootWith(provider("a", 5), provider("high", 20), provider("b", 5));
        seconds(1);
        AppTrackerAndroid.RaiseFailed("inapp", "no fill", true);
        seconds(0.1f);
        // The weight-20 provider's "inapp" cache failed with no fill, so its clone is gone and
        // provider a has taken over.
        Assert.False(GameObject.Find("high(Clone)"));
        Assert.True(GameObject.Find("a(Clone)"));

        PlayerPrefs.SetInt(N, 100);
        add<Character>("character");
        seconds(0.1f);
        Assert.Contains("Leadbolt: show inapp", printed);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void NoAdsBoughtTurnsTheAdsOffAtStartOrAtTheFirstSync(bool cloud)
    {
        if (cloud)
        {
            // On this device model the no-ads purchase comes from the cloud text, so it can turn
            // ads off only once the first sync arrives.
            SystemInfo.deviceModel = "Amazon Fire";
            AGSWhispersyncClient.Cloud["data"] = "purchase_no_ads:b:True";
        }
        else PlayerPrefs.SetInt("purchase_no_ads", 1);
        boot();
        noAdsAfterALevelStart();
    }

    [Fact]
    public void PlaySecondsAddUpInLevelsAndPast100AnAdShowsWithWalkingOff()
    {
        boot();
        seconds(60);
        add<Character>("character");
        seconds(0.1f);
        Assert.DoesNotContain("Leadbolt: show", printed);

        ManagerTransition.script.loadNewLevel("walk_in_closet");
        seconds(1);
        int c = count;
        // After 60 s in level_1 the counter is about 60; the next 30 s spent in walk_in_closet add
        // nothing to it.
        Assert.InRange(c, 58, 62);
        seconds(30);
        Assert.Equal(c, count);

        ManagerTransition.script.loadNewLevel("level_2");
        seconds(45);
        // 45 s in level_2 adds 43 to 46, so a c of 60 gives about 104, past 100; the character
        // added next shows the ad and resets the counter to 0 or 1.
        Assert.InRange(count, c + 43, c + 46);
        add<Character>("character");
        Frames.Run(1f / 30f);
        Assert.InRange(count, 0, 1);
        Assert.Contains("Leadbolt: show inapp", printed);
        Assert.False(Character.script.canWalk());
        seconds(1);
        Assert.False(Character.script.canWalk());
        AppTrackerAndroid.CloseAd();
        Frames.Run(1f / 30f);
        Assert.True(Character.script.canWalk());
    }

    [Fact]
    public void AnAdNeedsFullyHundredSecondsAndAFailedAdGivesWalkingBack()
    {
        boot();
        seconds(1);
        // 99 is one short of the threshold, so this level starts without an ad.
        PlayerPrefs.SetInt(N, 99);
        add<Character>("character");
        Frames.Run(1f / 30f);
        Assert.DoesNotContain("Leadbolt: show", printed);

        PlayerPrefs.SetInt(N, 100);
        add<Character>("character");
        seconds(0.1f);
        Assert.Contains("Leadbolt: show", printed);
        // A failed show gives walking back on the next frame, as a closed ad does.
        AppTrackerAndroid.RaiseFailed("inapp", "error", false);
        Frames.Run(1f / 30f);
        Assert.True(Character.script.canWalk());
    }

    [Fact]
    public void HiddenAndShownAdsSaySoAndDisabledAdsShowAgainOnceEnabled()
    {
        boot();
        ContinuousAds ads = ContinuousAds.script;
        ads.hideAds();
        Assert.False(ads.isAdsShowable());
        ads.showAds();
        Assert.True(ads.isAdsShowable());

        ads.disableAds();
        ads.enableAds();
        PlayerPrefs.SetInt(N, 100);
        add<Character>("character");
        seconds(0.1f);
        Assert.Contains("Leadbolt: show inapp", printed);
        Assert.False(Character.script.canWalk());
        AppTrackerAndroid.CloseAd();
        Frames.Run(1f / 30f);
        Assert.True(Character.script.canWalk());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RewardedVideosLoadShowAndRewardTenADay(bool afterYesterdaysTen)
    {
        if (afterYesterdaysTen)
            PlayerPrefs.SetString("adsdailymax", DateTime.Today.AddDays(-1).ToString("d") + "-10");
        boot();
        List<string> said = new List<string>(), want = new List<string>();
        AppLovinManager.script.onReward += said.Add;
        for (int i = 0; i < 10; i++)
        {
            AppLovinManager.script.loadRewarding();
            Frames.Run(1f / 30f);
            AppLovinManager.script.showRewarding();
            Frames.Run(1f / 30f);
            want.Add(AppLovinManager.LOADED_SUCCESS);
            want.Add(AppLovinManager.SUCCESS);
        }
        AppLovinManager.script.loadRewarding();
        want.Add(AppLovinManager.FAILED_MAX_USED);
        Assert.Equal(want, said);
        Assert.Equal(DateTime.Today.ToString("d") + "-10", PlayerPrefs.GetString("adsdailymax"));
    }

    [Fact]
    public void ALoadingVideoRefusesAnotherLoadAndAShowUntilItIsAnswered()
    {
        boot();
        var said = new List<string>();
        AppLovinManager.script.onReward += said.Add;
        AppLovinManager.script.loadRewarding();
        // The second load and the show come while the first load is unanswered, so one "load
        // rewarded" is printed and no show is made.
        AppLovinManager.script.loadRewarding();
        AppLovinManager.script.showRewarding();
        Frames.Run(1f / 30f);
        Assert.Single(Regex.Matches(printed, "load rewarded"));
        Assert.DoesNotContain("show rewarded", printed);
        Assert.Equal(new[] { AppLovinManager.LOADED_SUCCESS }, said);
    }
}
