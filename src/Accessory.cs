using UnityEngine;

/// <summary>
/// An item a character wears. It follows a bone of the character's rig and looks faded while
/// locked. An empty serverId means it is always available.
/// </summary>
public class Accessory : MonoBehaviour
{
	public string serverId = string.Empty;

	protected Transform itemToFollow;

	/// <summary>
	/// Subclasses pick itemToFollow first; the accessory goes under it, keeping its own local
	/// offset.
	/// </summary>
	public virtual void parseItem(Transform character)
	{
		Vector3 offset = transform.localPosition;
		transform.parent = itemToFollow;
		transform.localPosition = offset;
	}

	public virtual void OnEnable()
	{
		if (serverId != string.Empty && !GiftManager.getInstance().doesUserHave(serverId))
		{
			setLocked();
		}
	}

	/// <summary>
	/// Back to the unlocked look, so the next OnEnable decides afresh.
	/// </summary>
	public virtual void OnDisable()
	{
		setUnlocked();
	}

	public virtual void setLocked()
	{
		setAlpha(0.3f);
	}

	public virtual void setUnlocked()
	{
		setAlpha(1.0f);
	}

	private void setAlpha(float alpha)
	{
		Color color = renderer.material.color;
		color.a = alpha;
		renderer.material.color = color;
	}
}
