using UnityEngine;

/// <summary>
/// The confetti in front of everything. The object is shown while it throws confetti, one piece a
/// frame.
/// </summary>
public class FrontConfetti : MonoBehaviour
{
	public static FrontConfetti script;

	private int _amount = 0;

	public void Awake()
	{
		script = this;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Throws amount pieces; -1 throws until remove is called.
	/// </summary>
	public void add(int amount)
	{
		_amount = amount;
		gameObject.SetActive(true);
	}

	public void remove()
	{
		_amount = 0;
		gameObject.SetActive(false);
	}

	public void Update()
	{
		if (_amount > 0)
		{
			_amount--;
			if (_amount == 0)
			{
				remove();
			}
		}
	}
}
