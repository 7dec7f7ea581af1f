/*
 * Groups several accessory prefabs so they act as one. parseItem takes an instance of each from
 * Pool, lets each find its own anchor, and keeps their scripts so that locking, unlocking,
 * disabling and destroying reach every part.
 */
using UnityEngine;
using System.Collections.Generic;

public class AccessoryMultiple : Accessory
{
	public List<GameObject> prefabAccessories = new List<GameObject>();
	private List<Accessory> _accContainer 	   = new List<Accessory>();
	/// <summary>
	/// Copied from prefabAccessories.Count in parseItem and used as the loop bound everywhere else,
	/// so before the first parseItem those loops do nothing.
	/// </summary>
	private int _numOfItems;

	public void OnDestroy()
	{
		for(int i = 0; i < _numOfItems; i++)
		{
			Pool.destroyByType(prefabAccessories[i]);
		}
	}

	public override void OnEnable ()
	{
		setLockStatus();
	}

	public override void OnDisable ()
	{
		for(int i = 0; i < _numOfItems; i++)
		{
			Pool.putAllBackOfType(prefabAccessories[i]);
		}
	}

	public override void setUnlocked()
	{
		for(int i = 0; i < _numOfItems; i++)
		{
			_accContainer[i].setUnlocked();
		}
	}

	public override void setLocked()
	{
		for(int i = 0; i < _numOfItems; i++)
		{
			_accContainer[i].setLocked();
		}
	}

	public override void parseItem (Transform character)
	{
		_accContainer.Clear();
		_numOfItems = prefabAccessories.Count;
		PoolItem prefabAccessory;
		Accessory accessoryScript;

		for(int i = 0; i < _numOfItems; i++)
		{
			prefabAccessory = Pool.get(prefabAccessories[i], false);
			accessoryScript = prefabAccessory.GetComponent<Accessory>();
			accessoryScript.parseItem(character);
			_accContainer.Add(accessoryScript);
            // Each instance gets the local offset that was set on its prefab.
            prefabAccessory.transform.localPosition = prefabAccessories[i].transform.localPosition;
		}
		setLockStatus();
	}

	void setLockStatus()
	{
		if(serverId != string.Empty && !GiftManager.getInstance().doesUserHave(serverId)) {
			setLocked();
		}
	}
}
