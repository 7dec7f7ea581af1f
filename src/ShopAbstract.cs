using UnityEngine;

/// <summary>
/// A store. The constructor starts it; a bought item is kept in the save data as "purchase_" + id.
/// </summary>
public abstract class ShopAbstract {

	public delegate void PurchaseDone();
	public event PurchaseDone onPurchaseDone;

	public delegate void InventoryLoaded();
	public event InventoryLoaded onInventoryLoaded;

	public ShopAbstract()
	{
		initiate();
	}

	protected abstract void initiate();

	public abstract void purchase(string id);

	protected void addToInventory(string id)
	{
		SaveDataManager.getInstance().system.setBoolean("purchase_" + id, true);
	}

	protected void purchaseDone()
	{
		if (onPurchaseDone != null)
			onPurchaseDone();
	}

	protected void inventoryLoaded()
	{
		if (onInventoryLoaded != null)
			onInventoryLoaded();
	}
}
