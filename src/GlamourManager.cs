using UnityEngine;

public class GlamourManager : MonoBehaviour
{
	public static GlamourManager script;

	public GameObject prefabGlamour1;
	public float lifeTime = 1.0f;

	public void Awake()
	{
		script = this;
	}

	/// <summary>
	/// Spawns count sparkles of prefab at position; each is gone after lifeTime.
	/// </summary>
	public void addGlamour(Vector3 position, float scale, int count, GameObject prefab)
	{
		for (int i = 0; i < count; i++)
		{
			GameObject glamour = Instantiate(prefab) as GameObject;
			glamour.transform.position = position;
			glamour.transform.localScale = Vector3.one * scale;
			Destroy(glamour, lifeTime);
		}
	}
}
