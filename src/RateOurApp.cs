/*
 * Counts level starts in player preferences and shows a rating popup once the count passes
 * trickerAfter. Start reads the stored count, then either subscribes to level starts or destroys
 * itself if the threshold is already passed. The popup reports a choice string. Rate now grants a
 * golden gift and opens a store page; later subtracts askAgainAfter and resumes counting; never
 * destroys the object. After a choice other than later, the stored count stays above the
 * threshold, so later sessions destroy the object in Start.
 */
using UnityEngine;

public class RateOurApp : MonoBehaviour
{

    [Header("Appstore id's")]
    public string iOS = string.Empty;
    public string googlePlay = string.Empty;
    public string amazon = string.Empty;

    [Header("Message Gfx")]
    public GameObject prefabPopup;

    [Header("Variables")]
    public int trickerAfter = 248;
    public int askAgainAfter = 50;

    /// <summary>
    /// In-memory copy of the stored counter; every change goes through incCounterWith, so the copy
    /// and the preference match.
    /// </summary>
    private int _numOfFalls = 0;
    private GameObject _message = null;
    private RateMessageBox _messageScript = null;

    private static string PREFS_LINK = "settings-ratebox-progress";

    public void Start()
    {
        DontDestroyOnLoad(gameObject);

        // Adds zero only to load the stored count; a missing key reads as 0.
        incCounterWith(0);

        gameObject.SetActive(false);

        // I only need to track Player progress until it starts popping up
        if (_numOfFalls <= trickerAfter)
        {
            ManagerTransition.script.onLevelStarted += onLevelRestarted;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void OnDestroy()
    {
        // Skips unsubscribing when ManagerTransition.script is null or already destroyed, using
        // Unity's object truth test.
        if (ManagerTransition.script)
        {
            ManagerTransition.script.onLevelStarted -= onLevelRestarted;
        }
    }

    // - event

    private void onLevelRestarted()
    {
        incCounterWith(1);
        checkFalls();
    }
    
    // - Logic

    private void checkFalls()
    {
        // With trickerAfter at 248, the popup appears on the start that raises the count to 249;
        // unsubscribing then keeps it from appearing again.
        if (_numOfFalls > trickerAfter)
        {
            popupMessage();
            ManagerTransition.script.onLevelStarted -= onLevelRestarted;
        }
    }

    private void onMessageClick(string type)
    {
        switch (type)
        {
            case "now": onRateNow(); break;
            case "later": onAskLater(); break;
            case "never": onNeverAgain(); break;
        }
    }

    private void onNeverAgain()
    {
        removeMessage();
        Destroy(gameObject);
    }

    private void onAskLater()
    {
        // With askAgainAfter at 50, a count of 249 drops to 199, and the popup returns after 50
        // more level starts.
        incCounterWith(0 - askAgainAfter);
        removeMessage();
        ManagerTransition.script.onLevelStarted += onLevelRestarted;
    }

    private void onRateNow()
    {
        removeMessage();

        GiftManager.getInstance().giveGiftsGolden(1);
        Application.OpenURL(getRateLink());
        // Loads the gift unwrapping level only when the gift manager does not report that every
        // gift is owned.
        if (GiftManager.getInstance().getStatus() != GiftManager.YOU_HAVE_IT_ALL)
        {
            ManagerTransition.script.loadNewLevel("gift_unwrapping");
        }
    }

    private string getRateLink()
    {
        string link = "https://social.example/studio-page";
        // Devices whose model string begins with this prefix get the link built from the amazon
        // field; all other devices get the one built from googlePlay.
        if (SystemInfo.deviceModel.StartsWith("Amazon"))
        {
            link = "http://www.amazon.com/gp/mas/dl/android?p=" + amazon;
        }
        else
        {
            link = "https://play.google.com/store/apps/details?id=" + googlePlay;
        }
        return link;
    }

    private void incCounterWith(int amount)
    {
        // Rereads the stored value before adding, so the preference, not the field, is the source
        // of truth.
        _numOfFalls = PlayerPrefs.GetInt(PREFS_LINK);
        _numOfFalls += amount;
        PlayerPrefs.SetInt(PREFS_LINK, _numOfFalls);
    }

    // - graphics

    private void popupMessage()
    {
        // Only the latest popup is tracked in _message and _messageScript; removeMessage
        // unsubscribes from it before destroying it.
        _message = Instantiate(prefabPopup) as GameObject;
        _messageScript = _message.GetComponent<RateMessageBox>();
        _messageScript.onMessageClick += onMessageClick;
        _message.transform.position = Vector3.zero;
    }

    private void removeMessage()
    {
        _messageScript.onMessageClick -= onMessageClick;
        Destroy(_message);
    }

}
