using UnityEngine;

/// <summary>
/// A puff of dust that removes itself.
/// </summary>
public class Dust : MonoBehaviour
{
	public static float SCALE_UNWRAP = 1.5f;

	public float lifeTime = 1.0f;

	public void Start()
	{
		Destroy(gameObject, lifeTime);
	}
}
