// Stand-in for the Amazon In-App Purchasing plugin: every asked item is available; a purchase fails
// unless a test sets Pays. Answers come on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.amazon.device.iap.cpt
{
    public class AmazonItem
    {
        public string sku;
    }

    public class AmazonReceipt
    {
        public string sku;
    }

    public static class AmazonIAPManager
    {
        public static event Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;
        public static event Action purchaseUpdatesRequestFailedEvent;
        public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
        public static event Action itemDataRequestFailedEvent;
        public static event Action<string> purchaseFailedEvent;
        public static event Action<AmazonReceipt> purchaseSuccessfulEvent;

        static AmazonIAPManager()
        {
            Frames.OnReset += () =>
            {
                purchaseUpdatesRequestSuccessfulEvent = null;
                purchaseUpdatesRequestFailedEvent = null;
                itemDataRequestFinishedEvent = null;
                itemDataRequestFailedEvent = null;
                purchaseFailedEvent = null;
                purchaseSuccessfulEvent = null;
            };
        }

        internal static void itemData(List<AmazonItem> items) { itemDataRequestFinishedEvent?.Invoke(new List<string>(), items); }
        internal static void purchaseUpdates(List<AmazonReceipt> receipts) { purchaseUpdatesRequestSuccessfulEvent?.Invoke(new List<string>(), receipts); }
        internal static void purchaseFailed(string reason) { purchaseFailedEvent?.Invoke(reason); }
        internal static void purchaseSucceeded(AmazonReceipt receipt) { purchaseSuccessfulEvent?.Invoke(receipt); }
    }

    public static class AmazonIAP
    {
        // Stand-in only: the skus the user owns, and whether purchases are paid.
        public static List<string> Owned = new List<string>();
        public static bool Pays;

        static AmazonIAP()
        {
            Frames.OnReset += () =>
            {
                Owned = new List<string>();
                Pays = false;
            };
        }

        public static void initiateItemDataRequest(string[] skus)
        {
            Console.WriteLine("Amazon IAP: item data for " + string.Join(", ", skus));
            Frames.Later(() =>
            {
                var items = new List<AmazonItem>();
                foreach (string sku in skus) items.Add(new AmazonItem { sku = sku });
                AmazonIAPManager.itemData(items);
                var receipts = new List<AmazonReceipt>();
                foreach (string sku in Owned) receipts.Add(new AmazonReceipt { sku = sku });
                AmazonIAPManager.purchaseUpdates(receipts);
            });
        }

        public static void initiatePurchaseRequest(string sku)
        {
            Console.WriteLine("Amazon IAP: purchase " + sku);
            Frames.Later(() =>
            {
                if (Owned.Contains(sku))
                    AmazonIAPManager.purchaseFailed("Already Entitled");
                else if (Pays)
                {
                    Owned.Add(sku);
                    AmazonIAPManager.purchaseSucceeded(new AmazonReceipt { sku = sku });
                }
                else
                    AmazonIAPManager.purchaseFailed("Failed");
            });
        }
    }
}
