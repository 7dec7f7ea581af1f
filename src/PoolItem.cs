using UnityEngine;

/// <summary>
/// On each pooled instance: whether the pool has handed it out.
/// </summary>
public class PoolItem : MonoBehaviour
{
	[HideInInspector]public bool inUse = false;
}
