using System;

/// <summary>
/// The gifts: the items they unlock, in the order they are won, counted from the save data.
/// </summary>
public class GiftManager
{
    public static string YOU_HAVE_IT_ALL = "YOU_HAVE_IT_ALL";
    public static string ITEMS_LEFT = "ITEMS_LEFT";

    // Server ids of the accessories that gifts unlock, in the order they are won. Placeholders: the
    // accessories that carry the ids live in the scenes.
    private static string[] ITEMS = {
        "item-01", "item-02", "item-03", "item-04", "item-05", "item-06",
        "item-07", "item-08", "item-09", "item-10", "item-11", "item-12"
    };

    private static GiftManager _instance;

    public static GiftManager getInstance()
    {
        if (_instance == null)
        {
            _instance = new GiftManager();
        }

        return _instance;
    }

    /// <summary>
    /// Every opened gift, regular or golden, has won the next item of the list.
    /// </summary>
    public bool doesUserHave(string serverId)
    {
        int index = Array.IndexOf(ITEMS, serverId);
        return index >= 0 && index < getNumOfItemsWon();
    }

    public void giveGiftsGolden(int amount)
    {
        AbstractSaveDataSystem system = SaveDataManager.getInstance().system;
        system.setInt("gifts_golden", system.getInt("gifts_golden") + amount);
    }

    public string getStatus()
    {
        return getNumOfItemsWon() >= ITEMS.Length ? YOU_HAVE_IT_ALL : ITEMS_LEFT;
    }

    private int getNumOfItemsWon()
    {
        AbstractSaveDataSystem system = SaveDataManager.getInstance().system;
        return system.getInt("gifts_regular_used") + system.getInt("gifts_golden_used");
    }
}
