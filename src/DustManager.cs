using UnityEngine;

public class DustManager : MonoBehaviour
{
	public static DustManager script;

	public GameObject prefabDust;

	public void Awake()
	{
		script = this;
	}

	/// <summary>
	/// Spawns count puffs of dust around position, up to spread away on each axis.
	/// </summary>
	public void addDust(Vector3 position, float scale, int layer, int count, float spread)
	{
		for (int i = 0; i < count; i++)
		{
			GameObject dust = Instantiate(prefabDust) as GameObject;
			dust.transform.position = position + new Vector3((Random.value - 0.5f) * spread, (Random.value - 0.5f) * spread, 0.0f);
			dust.transform.localScale = Vector3.one * scale;
			dust.layer = layer;
		}
	}
}
