/*
 * Base class for ad providers, with virtual hooks that do nothing by default. Its init keeps the
 * provider alive across scene loads, and subclasses call dispatchCachedFailed to raise
 * onCachedFailed.
 */
using UnityEngine;

public class ContinuousAdSystem : MonoBehaviour
{
	/// <summary>
	/// ContinuousAds drives the active system with the highest value here.
	/// </summary>
	public float useProperbility = 10;
	public delegate void AdSystem(ContinuousAdSystem system);
	public event AdSystem onCachedFailed;
	
	public virtual void init() {
		DontDestroyOnLoad(gameObject);
	}
	
	public virtual void showAds() {}
	public virtual void hideAds() {}
	public virtual void enableAds() {}
	public virtual void disableAds() {}
	
	public virtual void applicationPaused() {}
	public virtual void applicationContinued() {}
	
	public virtual bool isSupported() {
		return true;
	}
	
	protected void dispatchCachedFailed() {
		if(onCachedFailed != null)
			onCachedFailed(this);
	}
}
