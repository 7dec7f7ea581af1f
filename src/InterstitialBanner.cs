/*
 * Abstract base for interstitial ad providers that tracks an enabled flag. The flag turns off when
 * the no-ads purchase flag is set at init or at any later save-data sync, because this
 * subscription is not removed. Subclasses implement preload and showAd and report cache failures
 * through onCachedFailed.
 */
using UnityEngine;

public abstract class InterstitialBanner
{
	public delegate void AdSystem(InterstitialBanner system);
	public event AdSystem onCachedFailed;
	
	bool _isEnabled = true;
	
	public virtual void init() {
		if(SaveDataManager.getInstance().getBoolean("purchase_no_ads")) {
			disableAds();
			return;
		}
		
		SaveDataManager.getInstance().onSync += onSaveDataSync;
	}
	
	public abstract void preload();
	
	public abstract void showAd();
	
	public virtual bool isSupported() {
		// Subclasses must override this to report support.
		return false;
	}
	
	public bool isEnabled() {
		return _isEnabled;
	}
	
	public virtual void disableAds() {
		_isEnabled = false;
	}
	
	public virtual void enableAds() {
		_isEnabled = true;
	}
	
	void onSaveDataSync() {
		if(SaveDataManager.getInstance().getBoolean("purchase_no_ads")) {
			disableAds();
		}
	}
	
	protected void dispatchCachedFailed() {
		if(onCachedFailed != null)
			onCachedFailed(this);
	}
}
