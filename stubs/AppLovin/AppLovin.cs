// Stand-in for the AppLovin SDK: rewarded videos always load and are always approved; the answers reach
// the listener object's onAppLovinEventReceived by SendMessage on a later frame.
using System;
using UnityEngine;

public static class AppLovin
{
    static string _listener;

    static AppLovin() { Frames.OnReset += () => _listener = null; }

    public static void InitializeSdk() { Console.WriteLine("AppLovin: initialize"); }

    public static void SetUnityAdListener(string objectName) { _listener = objectName; }

    public static void LoadRewardedInterstitial()
    {
        Console.WriteLine("AppLovin: load rewarded video");
        answer("LOADEDREWARDED");
    }

    public static void ShowRewardedInterstitial()
    {
        Console.WriteLine("AppLovin: show rewarded video");
        answer("REWARDAPPROVEDINFO");
    }

    static void answer(string text)
    {
        Frames.Later(() =>
        {
            GameObject listener = _listener == null ? null : GameObject.Find(_listener);
            if (listener) listener.SendMessage("onAppLovinEventReceived", text);
        });
    }
}
