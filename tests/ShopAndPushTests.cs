/*
 * Tests that the shop chosen from the device model grants an item only once payment succeeds, and
 * that it restores items the store already reports as owned. Tests that local pushes are stored by
 * id, printed once their delay has passed, and never printed once deleted. Every helper advances
 * time in 1/30 s frames, and each test starts from the reset world that World's constructor
 * builds.
 */
using System;
using com.amazon.device.iap.cpt;
using UnityEngine;
using Xunit;

public class ShopAndPushTests : World
{
    static void frame() { Frames.Run(1 / 30f); }

    /// <summary>
    /// Ownership is read back from the save data as a boolean keyed "purchase_" plus the product
    /// id, so "no_ads" is read from "purchase_no_ads".
    /// </summary>
    static bool has(string id) { return SaveDataManager.getInstance().getBoolean("purchase_" + id); }

    /// <summary>
    /// The device model is set before Shop.getInstance, since the store type depends on it. The
    /// single frame after init is when the restore test expects owned items to be recorded.
    /// </summary>
    static ShopAbstract open(string device)
    {
        SystemInfo.deviceModel = device;
        ShopAbstract shop = Shop.getInstance();
        SaveDataManager.getInstance().init();
        frame();
        return shop;
    }

    static LocalPushMessage msg(int id, int delay)
    {
        return new LocalPushMessage { id = id, title = "T" + id, message = "M", delayInSeconds = delay };
    }

    [Theory, InlineData("Amazon KFTT"), InlineData("Generic Android")]
    public void TheDevicesStoreGrantsNoAdsOnlyWhenPaid(string device)
    {
        ShopAbstract shop = open(device);
        // A model starting with 'A' ("Amazon KFTT") is expected to give ShopAmazon, and any other
        // model gives ShopAndroid.
        Assert.IsType(device[0] == 'A' ? typeof(ShopAmazon) : typeof(ShopAndroid), shop);
        shop.purchase("no_ads");
        frame();
        Assert.False(has("no_ads"));
        // The first purchase, made before the payment flags are set, must leave the item unowned.
        // Setting both flags lets the retry succeed on either store.
        AmazonIAP.Pays = GooglePlayBilling.Pays = true;
        shop.purchase("no_ads");
        frame();
        Assert.True(has("no_ads"));
    }

    [Theory, InlineData("Amazon KFTT"), InlineData("Generic Android")]
    public void APurchaseMadeBeforeIsRestored(string device)
    {
        // Items are marked owned in both stores before the shop opens, so only the restore step
        // can grant them.
        AmazonIAP.Owned.Add("no_ads");
        GooglePlayBilling.Owned.Add("no_ads");
        open(device);
        Assert.True(has("no_ads"));
    }

    [Fact]
    public void AnAmazonPurchaseAnsweredAlreadyEntitledGrantsThatItem()
    {
        ShopAbstract shop = open("Amazon KFTT");
        AmazonIAP.Owned.Add("no_ads");
        // gold is neither owned nor paid for, so it stays ungranted. The no_ads request is
        // answered as already entitled and must still grant no_ads.
        shop.purchase("gold");
        shop.purchase("no_ads");
        frame();
        Assert.True(has("no_ads"));
        Assert.False(has("gold"));
    }

    [Fact]
    public void ALocalPushIsKeptAndTheDeviceShowsItWhenItsDelayHasPassed()
    {
        AbstractLocalPushHandler h = LocalPushHandler.GetInstance();
        LocalPushMessage m = msg(1, 5);
        h.Create(m);
        Assert.Same(m, h.GetPushMessageFromId(1));
        // 4.9 s runs ceil(147 - 0.001) = 147 frames, which is just under the 5 s delay. The next
        // 0.2 s adds 6 frames, bringing the total to 5.1 s.
        seconds(4.9f);
        Assert.DoesNotContain("Notification:", printed);
        seconds(0.2f);
        Assert.Contains("Notification: T1 - M", printed);
    }

    [Fact]
    public void ARepeatedPushIdThrowsAndDeletedPushesAreNeverShown()
    {
        AbstractLocalPushHandler h = LocalPushHandler.GetInstance();
        h.Create(msg(1, 1));
        h.Create(msg(2, 1));
        h.Create(msg(3, 1));
        // An id already in use throws even when the new message has a different delay.
        Assert.Throws<ArgumentException>(() => h.Create(msg(1, 9)));
        h.Delete(h.GetPushMessageFromId(2));
        h.DeleteById(3);
        Assert.Equal(new[] { 1 }, h.GetPushMessages().Keys);
        // Two seconds pass the 1 s delay of message 1, so it is printed. Message 4 is then created
        // and DeleteAll removes it before its own delay can pass.
        seconds(2);
        h.Create(msg(4, 1));
        h.DeleteAll();
        seconds(2);
        Assert.Empty(h.GetPushMessages());
        Assert.Contains("Notification: T1", printed);
        foreach (string t in new[] { "T2", "T3", "T4" })
            Assert.DoesNotContain("Notification: " + t, printed);
    }
}
