/*
 * Builds a list of ad providers from prefabs and drives only the one with the highest
 * useProperbility. When that provider reports a cache failure, it is destroyed and the
 * next-highest one is wired up and initialized. A saved no-ads purchase flag turns off every
 * active provider, either at startup or after the next save-data sync. The public show, hide,
 * enable and disable calls go to the selected provider and record state flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContinuousAds : MonoBehaviour
{
	public static ContinuousAds script = null;
	[HideInInspector] public bool hideAndShowMode = false;
	
	[SerializeField] List<GameObject> systems = new List<GameObject>();
	List<ContinuousAdSystem> _activeAdSystems = new List<ContinuousAdSystem>();
	/// <summary>
	/// _numOfActiveSystems mirrors _activeAdSystems.Count and bounds every loop, so it must drop by
	/// one whenever a provider is removed.
	/// </summary>
	int _numOfSystems , _numOfActiveSystems = 0;
	
	bool _isAdsShowable = true;
	bool _isAdsEnabled = true;
	
	public void Start() {
		ContinuousAds.script = this;
		resetSystem();
		DontDestroyOnLoad(gameObject);
	}
	
	void resetSystem() {
		Debug.Log("RESET SYSTEM");
		genAndParseSystems();
		setupSystem();
		CheckForPurchase();
		
	}
	
	void CheckForPurchase()
	{
		// If the flag is already set, ads are disabled now; otherwise this waits for one save-data
		// sync and checks again.
		if(SaveDataManager.getInstance().getBoolean("purchase_no_ads"))
		{
			disableAllAds();
			return;
		}
		
		SaveDataManager.getInstance().onSync += onSaveDataSync;
		return;
	}
	
	void onSaveDataSync()
	{
		// Unsubscribing first makes this check run only once per subscription.
		SaveDataManager.getInstance().onSync -= onSaveDataSync;
		if(SaveDataManager.getInstance().getBoolean("purchase_no_ads"))
		{
			disableAllAds();
		}
	}
	
	public void disableAllAds()
	{
		Debug.Log("ContinuousAds::disableAllAds()");
		// Detaching the failure listener means a later cache failure no longer switches providers.
		removeSystemListeners();
		for(int i=0;i<_numOfActiveSystems;i++){
			_activeAdSystems[i].hideAds();
			_activeAdSystems[i].disableAds();
		}
	}
	
	void genAndParseSystems() {
		_numOfSystems = systems.Count;
		Debug.Log("ContinuousAds _numOfSystems = "+_numOfSystems);
		
		for(int i=0;i<_numOfSystems;i++){
			// Every prefab is instantiated under this object; one without a ContinuousAdSystem
			// component stays as a child but is not tracked.
			GameObject instance = Instantiate(systems[i]) as GameObject;
			instance.transform.parent = gameObject.transform;
			
			
			ContinuousAdSystem system = instance.GetComponent<ContinuousAdSystem>();
			if(system == null)
				continue;
			
			if(system.isSupported())
				_activeAdSystems.Add(system);
			else
				Destroy(instance);
		}
		
		_numOfActiveSystems = _activeAdSystems.Count;
		Debug.Log("ContinuousAds:: _numOfActiveSystems = "+_numOfActiveSystems);
	}
	
	void setupSystem() {
		
		// The listener is attached before init, so the selected provider is already watched when
		// it starts.
		addSystemListeners();
		initSystem();
	}
	
	void addSystemListeners() {
		int system_key = getSystemIndex();
		if(system_key < 0)
			return;
		
		_activeAdSystems[system_key].onCachedFailed += systemCacheFailed;
	}
	
	void removeSystemListeners() {
		int system_key = getSystemIndex();
		if(system_key < 0)
			return;
		
		_activeAdSystems[system_key].onCachedFailed -= systemCacheFailed;
	}
	
	void initSystem() {
		int system_key = getSystemIndex();
		if(system_key < 0)
			return;
		
		_activeAdSystems[system_key].init();
	}
	
	void systemCacheFailed(ContinuousAdSystem system) {
		Debug.Log("ContinuousAds::systemCachedFailed(); ");
		// This must run before the Remove, while getSystemIndex still points at the failing
		// provider. Example: with values 10 and 5, a failure on 10 removes it, the count drops to
		// 1, and 5 is wired and initialized; with none left, setupSystem does nothing.
		removeSystemListeners();
		_activeAdSystems.Remove(system);
		Destroy(system.gameObject);
		_numOfActiveSystems--;
		setupSystem();
	}
	
	int getSystemIndex() {
		// Returns the first index with the strictly highest value, so ties keep the earlier one,
		// and it returns 0 if no value exceeds 0. Example: 10, 20, 20 gives 1.
		float max_prob = 0;
		int key = 0;
		if(_numOfActiveSystems <= 0)
			return -1;
		for(int i=0;i<_numOfActiveSystems;i++) {
			if(_activeAdSystems[i].useProperbility > max_prob) {
				max_prob = _activeAdSystems[i].useProperbility;
				key = i;
			}
		}
		return key;
	}
	
	public bool isAdsShowable() {
		return _isAdsShowable;
	}
	
	public void showAds() {
		
		int system_key = getSystemIndex();
		// With no active provider, this rebuilds the list from the prefabs and shows nothing on
		// this call.
		if(system_key < 0) {
			resetSystem();
			return;
		}
		
		_isAdsShowable = true;
		_activeAdSystems[system_key].showAds();
	}
	
	public void hideAds() {
		
		int system_key = getSystemIndex();
		if(system_key < 0)
			return;
		
		_isAdsShowable = false;
		_activeAdSystems[system_key].hideAds();
	}
	
	public bool isAdsEnabled() {
		return _isAdsEnabled;
	}
	
	public void enableAds() {
		
		int system_key = getSystemIndex();
		if(system_key < 0)
			return;
		
		_isAdsEnabled = true;
		_activeAdSystems[system_key].enableAds();
	}
	
	public void disableAds() {
		
		int system_key = getSystemIndex();
		if(system_key < 0)
			return;
		
		_isAdsEnabled = false;
		_activeAdSystems[system_key].disableAds();
	}
	
	/// <summary>
	/// Pause and resume go to every active provider, not just the selected one.
	/// </summary>
	public void OnApplicationPause(bool pause) {
		if(pause) { // Pause
			for(int i=0;i<_numOfActiveSystems;i++) {
				_activeAdSystems[i].applicationPaused();
			}
		} else { // Continue
			for(int i=0;i<_numOfActiveSystems;i++) {
				_activeAdSystems[i].applicationContinued();
			}
		}
	}
}
