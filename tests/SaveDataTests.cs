/*
 * Checks save data: values kept in the PlayerPrefs file across a reset, the set-if-higher and
 * set-if-lower rules, and the Whispersync cloud text of key:type:value entries joined by ';',
 * merged by conflict rules after sign-in, uploaded at most every 20 s and reported ready through
 * onSync even when the sync fails. resolve applies one conflict rule by hand, and the last test
 * sends an iCloud change through the JCloudData stub.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveDataTests : World
{
    /// <summary>
    /// Times onSync fired; xUnit makes a new instance per test, so it starts at 0.
    /// </summary>
    int ready;

    static SaveDataManager init()
    {
        SaveDataManager m = SaveDataManager.getInstance();
        m.init();
        return m;
    }

    SaveDataSystemDekstop signIn()
    {
        // This device model puts save data on the Whispersync cloud.
        SystemInfo.deviceModel = "Amazon KFTT";
        SaveDataManager m = init();
        m.onSync += () => ready++;
        ProgressionManager.getInstance().authenticate();
        return m.system;
    }

    static string cloud { get { return AGSWhispersyncClient.Cloud["data"]; } }

    static void resolve(AbstractSaveDataSystem s, string key, object old, object cloud)
    {
        // Builds the conflict of a key's old and cloud values, takes the rule ResolveConflictRules
        // gives for it, and lets that rule write the result into s.
        ConflictData d = new ConflictData(key, old, cloud);
        new ResolveConflictRules().getRule(d).saveResolvedValue(d, s);
    }

    [Fact]
    public void LocalSaveDataKeepsValuesAcrossRunsAndSetsIfHigherOrLowerOnlyWhenBeaten()
    {
        // A fresh temp file; after Frames.Reset, setting the same File again reads the values back
        // as a new run would.
        string f = Path.GetTempPath() + Path.GetRandomFileName();
        PlayerPrefs.File = f;
        SaveDataSystemDekstop s = init().system;
        s.setBoolean("purchase_no_ads", true);
        s.setFloatIfHigher("highscore_level_1", 12.5f);
        // Each pair keeps the better value: 9 does not beat 12.5, 40 is not below 30, -5 is not
        // above -2, while 3 is below 4 and replaces it.
        s.setFloatIfHigher("highscore_level_1", 9f);
        s.setFloatIfLower("time", 30f);
        s.setFloatIfLower("time", 40f);
        s.setIntIfHigher("gifts_regular", -2);
        s.setIntIfHigher("gifts_regular", -5);
        s.setIntIfLower("gifts_golden", 4);
        s.setIntIfLower("gifts_golden", 3);
        Frames.Reset();
        PlayerPrefs.File = f;
        s = init().system;
        File.Delete(f);
        Assert.True(SaveDataManager.getInstance().getBoolean("purchase_no_ads"));
        Assert.Equal(new[] { 12.5f, 30f }, new[] { s.getFloat("highscore_level_1"), s.getFloat("time") });
        Assert.Equal(new[] { -2, 3 }, new[] { s.getInt("gifts_regular"), s.getInt("gifts_golden") });
    }

    [Fact]
    public void AfterSignInTheCloudIsMergedByTheRulesUploadedAndReportedReadyWhateverTheCulture()
    {
        // The synced text keeps its types and numbers on a device with a decimal comma too.
        CultureInfo c = CultureInfo.CurrentCulture;
        // Under de-DE 20.5 would format as 20,5; the cloud text must still read 20.5.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { mergeAfterSignIn(); }
        finally { CultureInfo.CurrentCulture = c; }
    }

    void mergeAfterSignIn()
    {
        AGSWhispersyncClient.Cloud["data"] = "gifts_regular:i:5;highscore_level_1:f:20.5;purchase_no_ads:b:True";
        SaveDataSystemDekstop s = signIn();
        // Values set right after sign-in meet the cloud's: count 7 beats 5, cloud 20.5 beats 10,
        // true is kept, and all three are uploaded.
        s.setInt("gifts_regular", 7);
        s.setFloat("highscore_level_1", 10f);
        seconds(0.1f);
        Assert.Equal(1, ready);
        Assert.Equal(7, s.getInt("gifts_regular"));
        Assert.Equal(20.5f, s.getFloat("highscore_level_1"));
        Assert.True(s.getBoolean("purchase_no_ads"));
        Assert.Contains("gifts_regular:i:7;", cloud);
        Assert.Contains("highscore_level_1:f:20.5;", cloud);
        Assert.Contains("purchase_no_ads:b:True", cloud);

        // Another device's lower count 3 is ignored, while its new key highscore_level_2 is taken.
        AGSWhispersyncClient.SetFromOtherDevice("data", "gifts_regular:i:3;highscore_level_2:f:8.5");
        Frames.Run(1 / 30f);
        Assert.Equal(8.5f, s.getFloat("highscore_level_2"));
        Assert.Contains("gifts_regular:i:7;", cloud);
    }

    [Fact]
    public void ACloudSetUploadsAtMostOnceIn20Seconds()
    {
        SaveDataSystemDekstop s = signIn();
        seconds(19);
        // The sign-in upload wrote gifts_golden as 0; a set at 19 s is held back, one after 20.1 s
        // is uploaded.
        s.setInt("gifts_golden", 3);
        Assert.Contains("gifts_golden:i:0;", cloud);
        seconds(1.1f);
        s.setInt("gifts_golden", 4);
        Assert.Contains("gifts_golden:i:4;", cloud);
    }

    [Fact]
    public void AFailedCloudSyncStillReportsReady()
    {
        AGSWhispersyncClient.FailSync = true;
        signIn();
        seconds(0.1f);
        Assert.Equal(1, ready);
        // A failed sync writes nothing to the cloud yet still raises onSync once.
        Assert.Empty(AGSWhispersyncClient.Cloud);
    }

    [Fact]
    public void ConflictRulesKeepTheHigherScoreAndCountAndTrueOverFalse()
    {
        SaveDataSystemDekstop s = new SaveDataSystemDekstop(false);
        resolve(s, "highscore_level_1", 12.5f, 14f);
        resolve(s, "gifts_golden", 7, 5);
        resolve(s, "purchase_no_ads", false, true);
        resolve(s, "has_played_before", false, true);
        Assert.Equal(14f, s.getFloat("highscore_level_1"));
        Assert.Equal(7, s.getInt("gifts_golden"));
        Assert.True(s.getBoolean("purchase_no_ads") && s.getBoolean("has_played_before"));
        // A key with no rule, such as level, gets null.
        Assert.Null(new ResolveConflictRules().getRule(new ConflictData("level", 1, 2)));
    }

    [Fact]
    public void ConflictRulesTakeTheOnlySideWithAValueAndNeverTurnTrueToFalse()
    {
        SaveDataSystemDekstop s = new SaveDataSystemDekstop(false);
        resolve(s, "highscore_level_1", null, 3f);
        resolve(s, "highscore_level_2", 4f, null);
        resolve(s, "gifts_regular", null, 2);
        resolve(s, "gifts_golden", 6, null);
        // With neither side set, the key is not written.
        resolve(s, "gifts_regular_used", null, null);
        s.setBoolean("purchase_no_ads", true);
        resolve(s, "purchase_no_ads", true, false);
        // RuleIgnore for the gifts_ prefix claims gifts_regular, yet writes nothing and raises no
        // onRuleApplied, leaving the 2 resolved above.
        RuleIgnore ignore = new RuleIgnore("gifts_");
        int applied = 0;
        ignore.onRuleApplied += () => applied++;
        ConflictData d = new ConflictData("gifts_regular", 2, 9);
        Assert.True(ignore.useRule(d));
        ignore.saveResolvedValue(d, s);
        Assert.Equal(new[] { 3f, 4f }, new[] { s.getFloat("highscore_level_1"), s.getFloat("highscore_level_2") });
        Assert.Equal(new[] { 2, 6, 0 }, new[] { s.getInt("gifts_regular"), s.getInt("gifts_golden"), applied });
        Assert.False(PlayerPrefs.HasKey("gifts_regular_used"));
        Assert.True(s.getBoolean("purchase_no_ads"));
    }

    [Fact]
    public void AnExternalICloudChangeReachesTheListeners()
    {
        IOSConflictComponent c = add<IOSConflictComponent>("cloud");
        JCloudDataExternalChange got = null, change = new JCloudDataExternalChange();
        c.onJCloudChange += x => got = x;
        // A frame runs before the change is raised and another after, since the stub delivers it
        // on a later frame.
        Frames.Run(1 / 30f);
        JCloudData.RaiseExternalChange(change);
        Frames.Run(1 / 30f);
        Assert.Same(change, got);
    }
}
