// Stand-in for Amazon GameCircle: sign-in and leaderboards on the plain local social platform, and
// Whispersync as an in-memory cloud of strings. Answers come on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public static class GameCircleSocial
{
    static ISocialPlatform _instance;

    static GameCircleSocial() { Frames.OnReset += () => _instance = null; }

    public static ISocialPlatform Instance { get { return _instance ?? (_instance = new LocalSocialPlatform()); } }
}

public static class AGSWhispersyncClient
{
    public static event Action OnNewCloudDataEvent;
    public static event Action OnDataUploadedToCloudEvent;
    public static event Action OnThrottledEvent;
    public static event Action OnDiskWriteCompleteEvent;
    public static event Action OnFirstSynchronizeEvent;
    public static event Action OnAlreadySynchronizedEvent;
    public static event Action OnSyncFailedEvent;

    // Stand-in only: the cloud's values by name, and whether a sync fails.
    public static Dictionary<string, string> Cloud = new Dictionary<string, string>();
    public static bool FailSync;
    static bool _synced;

    static AGSWhispersyncClient()
    {
        Frames.OnReset += () =>
        {
            OnNewCloudDataEvent = OnDataUploadedToCloudEvent = OnThrottledEvent = OnDiskWriteCompleteEvent = null;
            OnFirstSynchronizeEvent = OnAlreadySynchronizedEvent = OnSyncFailedEvent = null;
            Cloud = new Dictionary<string, string>();
            FailSync = false;
            _synced = false;
        };
    }

    public static void Synchronize()
    {
        Console.WriteLine("Whispersync: synchronize");
        Frames.Later(() =>
        {
            if (FailSync)
                OnSyncFailedEvent?.Invoke();
            else if (_synced)
                OnAlreadySynchronizedEvent?.Invoke();
            else
            {
                _synced = true;
                OnFirstSynchronizeEvent?.Invoke();
            }
        });
    }

    public static AGSGameDataMap GetGameData() { return new AGSGameDataMap(); }

    // Stand-in only: another device changes a cloud value.
    public static void SetFromOtherDevice(string name, string value)
    {
        Cloud[name] = value;
        Frames.Later(() => OnNewCloudDataEvent?.Invoke());
    }

    internal static void uploaded() { Frames.Later(() => OnDataUploadedToCloudEvent?.Invoke()); }
}

public class AGSGameDataMap
{
    public AGSSyncableString GetLatestString(string name) { return new AGSSyncableString(name); }
}

public class AGSSyncableString
{
    string _name;

    public AGSSyncableString(string name) { _name = name; }

    public string GetValue()
    {
        return AGSWhispersyncClient.Cloud.TryGetValue(_name, out string value) ? value : null;
    }

    public void Set(string value)
    {
        Console.WriteLine("Whispersync: upload " + _name);
        AGSWhispersyncClient.Cloud[_name] = value;
        AGSWhispersyncClient.uploaded();
    }
}
