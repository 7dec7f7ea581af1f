using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reuses instances of prefabs: get hands out a free instance of a prefab, a new one when none is
/// free.
/// </summary>
public class Pool
{
	private static Dictionary<GameObject, List<PoolItem>> _items = new Dictionary<GameObject, List<PoolItem>>();

	/// <summary>
	/// With resetTransform false the instance keeps the position it had when it was put back.
	/// </summary>
	public static PoolItem get(GameObject prefab, bool resetTransform)
	{
		List<PoolItem> items;
		if (!_items.TryGetValue(prefab, out items))
		{
			items = new List<PoolItem>();
			_items.Add(prefab, items);
		}

		// Instances destroyed with their scene are dropped.
		items.RemoveAll(item => !item);

		PoolItem free = items.Find(item => !item.inUse);
		if (free == null)
		{
			GameObject instance = GameObject.Instantiate(prefab) as GameObject;
			free = instance.GetComponent<PoolItem>();
			if (free == null)
			{
				free = instance.AddComponent<PoolItem>();
			}
			items.Add(free);
		}
		else if (resetTransform)
		{
			free.transform.position = prefab.transform.position;
			free.transform.localScale = prefab.transform.localScale;
		}

		free.inUse = true;
		free.gameObject.SetActive(true);
		return free;
	}

	public static void putAllBackOfType(GameObject prefab)
	{
		List<PoolItem> items;
		if (!_items.TryGetValue(prefab, out items)) {return;}

		foreach (PoolItem item in items)
		{
			if (!item) {continue;}
			item.inUse = false;
			item.gameObject.SetActive(false);
		}
	}

	public static void destroyByType(GameObject prefab)
	{
		List<PoolItem> items;
		if (!_items.TryGetValue(prefab, out items)) {return;}

		foreach (PoolItem item in items)
		{
			if (item)
			{
				GameObject.Destroy(item.gameObject);
			}
		}
		_items.Remove(prefab);
	}
}
