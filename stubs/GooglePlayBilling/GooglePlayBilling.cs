// Stand-in for Google Play billing: connects with the owned products; a purchase fails unless a test
// sets Pays. Answers come on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GooglePlayBilling
{
    public static event Action<bool, List<string>> OnConnected;
    public static event Action<string> OnPurchaseSucceeded;
    public static event Action<string, string> OnPurchaseFailed;

    // Stand-in only: the product ids the user owns, and whether purchases are paid.
    public static List<string> Owned = new List<string>();
    public static bool Pays;

    static GooglePlayBilling()
    {
        Frames.OnReset += () =>
        {
            OnConnected = null;
            OnPurchaseSucceeded = null;
            OnPurchaseFailed = null;
            Owned = new List<string>();
            Pays = false;
        };
    }

    public static void Connect(string[] productIds)
    {
        Console.WriteLine("Google Play billing: connect");
        Frames.Later(() => OnConnected?.Invoke(true, new List<string>(productIds).FindAll(Owned.Contains)));
    }

    public static void Purchase(string productId)
    {
        Console.WriteLine("Google Play billing: purchase " + productId);
        Frames.Later(() =>
        {
            if (Pays)
            {
                if (!Owned.Contains(productId)) Owned.Add(productId);
                OnPurchaseSucceeded?.Invoke(productId);
            }
            else
                OnPurchaseFailed?.Invoke(productId, "Failed");
        });
    }
}
