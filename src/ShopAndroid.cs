using UnityEngine;
using System.Collections.Generic;

public class ShopAndroid : ShopAbstract {

	protected override void initiate()
	{
		GooglePlayBilling.OnConnected += onConnected;
		GooglePlayBilling.OnPurchaseSucceeded += onPurchaseSuccess;
		GooglePlayBilling.OnPurchaseFailed += onPurchaseFailed;
		// Only the "no_ads" item is sold.
		GooglePlayBilling.Connect(new string[] {"no_ads"});
	}

	public override void purchase(string id)
	{
		GooglePlayBilling.Purchase(id);
	}

	private void onPurchaseSuccess(string id)
	{
		addToInventory(id);

		purchaseDone();
	}

	private void onPurchaseFailed(string id, string reason)
	{
		purchaseDone();
	}

	private void onConnected(bool success, List<string> ownedIds)
	{
		// Removed so a restore is applied only once.
		GooglePlayBilling.OnConnected -= onConnected;

		// Items bought before, on this device or another, are restored.
		if (success)
		{
			foreach (string id in ownedIds)
			{
				addToInventory(id);
			}
		}

		inventoryLoaded();
	}
}
