/*
 * Wraps one interstitial banner and a required spawner as a ContinuousAdSystem. Init fetches the
 * spawner, keeps the object across scenes, then lets the spawner init and preload the banner.
 * Finally it forwards the banner's cache failures as this system's own. Enabling or disabling
 * toggles the spawner and the banner together.
 */
using UnityEngine;

[RequireComponent(typeof(InterstitialSpawner))]
public class InterstitialBanners : ContinuousAdSystem
{
	InterstitialSpawner _spawner;
	InterstitialBanner _cachedSystem;
	
	public override void init() {
		_spawner = this.GetComponent<InterstitialSpawner>();
		base.init();
		_spawner.init(this);
		
		getSystem().onCachedFailed += cacheFailed;
	}
	
	public void OnDestroy() {
		getSystem().onCachedFailed -= cacheFailed;
	}
	
	public override bool isSupported() {
		return SettingsDaddy.USE_ADS;
	}
	
	public override void enableAds() {
		_spawner.startSpawner();
		getSystem().enableAds();
	}
	
	public override void disableAds() {
		_spawner.stopSpawner();
		getSystem().disableAds();
	}
	
	void cacheFailed(InterstitialBanner system) {
		dispatchCachedFailed();
	}
	
	public InterstitialBanner getSystem() {
		// The banner is created once and reused, so init, the spawner and OnDestroy all act on the
		// instance the listener was added to.
		if(_cachedSystem != null)
			return _cachedSystem;
		
		_cachedSystem = new LeadboltInterstitialBanner();
		return _cachedSystem;
	}
}
