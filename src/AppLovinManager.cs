/*
 * Wraps rewarded video ads. loadRewarding asks the AppLovin SDK for an ad unless the manager is
 * disabled, already loading, or over a daily cap. SDK event strings that arrive at
 * onAppLovinEventReceived are turned into the status constants sent through onReward. A count of
 * videos watched per day is kept in PlayerPrefs under one key and reread before each load.
 */
using UnityEngine;
using System;

public class AppLovinManager : MonoBehaviour
{
    public delegate void RewardEvent(string responce);
    public event RewardEvent onReward;
    public static AppLovinManager script;
    bool _isLoading;
    int _currentWatched;
    bool _disabled;
    public int maxNumOfVideosADay = 10;

    private static string ADS_MAX_PREFIX = "adsdailymax";
    public static string FAILED             = "FAILED";
    public static string FAILED_MAX_USED    = "FAILED_MAX_USED";
    public static string SUCCESS            = "SUCCESS";
    public static string LOADED_SUCCESS     = "LOADED_SUCCESS";
    public static string LOADED_FAILED      = "LOADED_FAILED";
    public static string USER_DECLINED      = "USER_DECLINED"; 

    public void Awake()
    {
        script = this;
    }

    public void disable()
    {
        _disabled = true;
    }

    public void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        if(!isAdsCompatible())
        {
            disable();
            return;
        }
        updateVideosWatched(0);
        AppLovin.InitializeSdk();

        AppLovin.SetUnityAdListener("apploving-manager");
    }

    static bool isAdsCompatible()
    {
        return true;
    }

    //NOTIFICATIONS

    public void onAppLovinEventReceived(string e)
    {
        // Both load results clear _isLoading so that another load or show can go ahead. The close,
        // decline and approval checks use Contains, so event strings that carry extra text still
        // match.
        if(string.Equals(e, "LOADEDREWARDED"))
        {
            _isLoading = false;
            if(onReward != null)
                onReward(LOADED_SUCCESS);
        }
        

        if(string.Equals(e, "LOADFAILED"))
        {
            _isLoading = false;
            if(onReward != null)
                onReward(LOADED_FAILED);
        }

        if(e.Contains("USERCLOSEDEARLY") && onReward != null)
        {
            onReward(FAILED);
        }

        if (e.Contains("USERDECLINED") && onReward != null)
        {
            onReward(USER_DECLINED);
        }

        if(e.Contains("REWARDAPPROVEDINFO")){
            // Only an approved reward counts toward the daily cap, adding one before SUCCESS is
            // raised.
            updateVideosWatched();
            if(onReward != null){
                onReward(SUCCESS);
            }
        }

        if(string.Equals(e, "REWARDREJECTED") || string.Equals(e, "REWARDTIMEOUT"))
        {
            _isLoading = false;
            if(onReward != null)
                onReward(FAILED);
        }
    }
    public bool isLoading()
    {
        return _isLoading;
    }

    public void showRewarding()
    {
        // Showing is refused while a load is still in progress.
        if(_isLoading || _disabled)
            return;
        AppLovin.ShowRewardedInterstitial();
    }

    public void loadRewarding()
    {
        if(_disabled || _isLoading)
            return;
        // Passing zero rereads the stored count, so a new day sets it to zero before the cap
        // check.
        updateVideosWatched(0);

        if(isDailyMax())
        {
            if(onReward != null)
                onReward(FAILED_MAX_USED);
            return;
        }
        AppLovin.LoadRewardedInterstitial();
        _isLoading = true;
    }

    public bool isDailyMax()
    {
        return _currentWatched >= maxNumOfVideosADay;
    }

    /// <summary>
    /// The stored value is the short date text, a dash, then the count. Splitting on the last dash
    /// keeps any dashes inside the date intact. If the stored date is earlier than today, the count
    /// is set to zero, and the result is saved under today's date. When nothing is stored yet, inc
    /// is written and _currentWatched is left unchanged.
    /// </summary>
    void updateVideosWatched(int inc = 1)
    {
        string breakCharacter = "-";
        string today = DateTime.Today.ToString("d");
        string currentData = PlayerPrefs.GetString(ADS_MAX_PREFIX);
        
        if(currentData == null || currentData == string.Empty)
        {
            PlayerPrefs.SetString(ADS_MAX_PREFIX, today + breakCharacter + inc);
            return;
        }
        
        int split = currentData.LastIndexOf(breakCharacter[0]);
        string[] data = new string[] { currentData.Substring(0, split), currentData.Substring(split + 1) };
        
        _currentWatched = int.Parse(data[1]);
        
        _currentWatched+=inc;
        
        DateTime previous = DateTime.Parse(data[0]);
        int dates = DateTime.Compare(previous, DateTime.Parse(today));
        if(dates < 0)   
        {
            _currentWatched = 0;
        }
        
        PlayerPrefs.SetString(ADS_MAX_PREFIX, today + breakCharacter + _currentWatched.ToString());
    }
}
