/*
 * Handles Amazon in-app purchases by subscribing to the IAP manager's events, requesting item data
 * for one SKU and adding purchased SKUs to the inventory. Purchase ids are queued in request
 * order, and each success or failure callback removes the oldest one, so callbacks must arrive in
 * the same order as the requests. The purchase-updates handlers unsubscribe themselves after the
 * first result and then report the inventory as loaded.
 */
using UnityEngine;
using com.amazon.device.iap.cpt;
using System.Collections.Generic;

public class ShopAmazon : ShopAbstract {
		
	private List<string> _que = new List<string>();
	
	public ShopAmazon()
	{ 
	}
	
	protected override void initiate()
	{
		AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += onPruchasesRetreivedSuccess;
		AmazonIAPManager.purchaseUpdatesRequestFailedEvent += onPruchasesRetreivedFailed;		
		AmazonIAPManager.itemDataRequestFinishedEvent += itemsLoadedSuccess;
		AmazonIAPManager.itemDataRequestFailedEvent += itemsLoadedFailed;
		AmazonIAPManager.purchaseFailedEvent += onPurchaseFailed;
		AmazonIAPManager.purchaseSuccessfulEvent += onPurchaseSuccess;
		AmazonIAP.initiateItemDataRequest(new string[] {"no_ads"});
	}
	
	private void itemsLoadedFailed()
	{
	}
	
	private void itemsLoadedSuccess(List<string> unavailableSkus, List<AmazonItem> availableItems)
	{
	}
	
	// Purchase the item with the given 'id'
	public override void purchase(string id)
	{
		_que.Add(id);
		AmazonIAP.initiatePurchaseRequest(id);
	}
		
	private void onPurchaseSuccess(AmazonReceipt receipt)
	{
		// Dequeues only to keep the queue aligned; the receipt's SKU, not the queued id, goes into
		// the inventory.
		getQued();

		addToInventory(receipt.sku);
		
		purchaseDone();
	}
	
	private string getQued()
	{
		// An empty queue makes this throw, so each callback must follow an earlier purchase call.
		string id = _que[0];
		_que.RemoveAt(0);
		return id;
	}
	
	
	private void onPurchaseFailed(string reason)
	{
		string id = getQued();
		
		// An "Already Entitled" failure still grants the queued id.
		if (reason == "Already Entitled")
			addToInventory(id);		
				
		purchaseDone();
	}

	private void onPruchasesRetreivedFailed()
	{
		AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent -= onPruchasesRetreivedSuccess;
		AmazonIAPManager.purchaseUpdatesRequestFailedEvent -= onPruchasesRetreivedFailed;		
		
		inventoryLoaded();
	}
	
	private void onPruchasesRetreivedSuccess(List<string> revokedSkus, List<AmazonReceipt> receipts)
	{
		AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent -= onPruchasesRetreivedSuccess;
		AmazonIAPManager.purchaseUpdatesRequestFailedEvent -= onPruchasesRetreivedFailed;		

		foreach (AmazonReceipt receipt in receipts)
		{
			addToInventory(receipt.sku);
		}

		inventoryLoaded();
	}
}
