using UnityEngine;

public class LeadboltInterstitialBanner : InterstitialBanner {
	
	bool _isPreloading = false, _isCached = false;
	bool _isListening = false;
	
	public override void init() {
		addListeners();
		
		#if UNITY_EDITOR
		#elif UNITY_ANDROID
		AppTrackerUnitySDK.AppTrackerAndroid.startSession("YOUR_LEADBOLT_APP_KEY");
		#endif
	}
	
	public override void preload() {
		if(!isEnabled())
			return;
		
		if(_isPreloading || _isCached)
			return;
		_isPreloading = true;
		
		#if UNITY_EDITOR
		#elif UNITY_ANDROID
		AppTrackerUnitySDK.AppTrackerAndroid.loadModuleToCache("inapp");
		#endif
	}
	
	public override void showAd() {
		if(!isEnabled())
			return;
		
		if(Character.script)
			Character.script.disableWalk();
		
		#if UNITY_EDITOR
		#elif UNITY_ANDROID
		AppTrackerUnitySDK.AppTrackerAndroid.loadModule("inapp");
		#endif
	}
	
	public override void disableAds() {
		base.disableAds();
		
		removeListeners();
		  
		if(Character.script)
			Character.script.enableWalk();
	}
	
	public override void enableAds() {
		base.enableAds();
		
		addListeners();
	}
	
	void addListeners() {
		if(_isListening)
			return;
		
		#if UNITY_EDITOR
		#elif UNITY_ANDROID
		AppTrackerUnitySDK.AppTrackerAndroid.onModuleLoadedEvent += onModuleLoaded;
		AppTrackerUnitySDK.AppTrackerAndroid.onModuleClosedEvent += onModuleClosed;
		AppTrackerUnitySDK.AppTrackerAndroid.onModuleFailedEvent += onModuleFailed;
		AppTrackerUnitySDK.AppTrackerAndroid.onModuleCachedEvent += onModuleCached;
		AppTrackerUnitySDK.AppTrackerAndroid.onMediaFinishedEvent += onMediaFinished;
		#endif
		  
		_isListening = true;
	}
	
	void removeListeners() {
		 
		#if UNITY_EDITOR
		#elif UNITY_ANDROID
		AppTrackerUnitySDK.AppTrackerAndroid.onModuleLoadedEvent -= onModuleLoaded;
		AppTrackerUnitySDK.AppTrackerAndroid.onModuleClosedEvent -= onModuleClosed;
		AppTrackerUnitySDK.AppTrackerAndroid.onModuleFailedEvent -= onModuleFailed;
		AppTrackerUnitySDK.AppTrackerAndroid.onModuleCachedEvent -= onModuleCached;
		AppTrackerUnitySDK.AppTrackerAndroid.onMediaFinishedEvent -= onMediaFinished;
		#endif
		  
		_isListening = false;
	}
	
	void onModuleLoaded(string placement) {
		_isCached = false;
	}
	
	void onModuleClosed(string placement) {
		if(Character.script)
			Character.script.enableWalk();
		_isCached = false;
		// Preload next ad
		preload();
	}
	
	void onModuleFailed(string placement, string error, bool cached) {
		if(Character.script)
			Character.script.enableWalk();
		_isCached = false;
		_isPreloading = false;
		if(cached) {
			dispatchCachedFailed();
		} else {
			dispatchCachedFailed();
		}
	}
	
	void onModuleCached(string placement) {
		_isPreloading = false;
		_isCached = true;
	}
	
	void onMediaFinished(bool viewCompleted) {
		if(Character.script)
			Character.script.enableWalk();
	}
	
	public override bool isSupported() {
		return true;
	}
}
