/*
 * Decides when to show an interstitial based on accumulated level time. A counter stored in
 * PlayerPrefs grows once per second while a level runs, so it persists between sessions. When the
 * character is ready, the ad is shown and the counter reset only if it has reached minSecsToWait.
 */
using UnityEngine;
using System.Collections;

public class InterstitialSpawner : MonoBehaviour
{
	public int minSecsToWait = 100;
	IEnumerator _routine;
	/// <summary>
	/// Both flags make the start/stop and add/remove pairs safe to call repeatedly.
	/// </summary>
	bool _isCounting = false;
	InterstitialBanners _system;
	bool _isListening = false;
	
	public void init(InterstitialBanners system) {
		_system = system;
		_system.getSystem().init();
		_system.getSystem().preload();
		
		addListeners();
	}
	
	public void OnDestroy() {
		removeListeners();
	}
	
	public void stopSpawner() {
		// This stops counting but leaves the stored counter as it is.
		removeListeners();
		stopCounting();
	}
	
	public void startSpawner() {
		addListeners();
		
		// Don't start counting until level open
	}
	
	void addListeners() {
		if(_isListening)
			return;
		
		ManagerTransition.script.onLevelStarted += startCounting;
		ManagerTransition.script.onLevelClosed += stopCounting;
		GameStates.onLevelCharacterReady += checkAndShowInter;
		_isListening = true;
	}
	
	void removeListeners() {
		if(!_isListening)
			return;
		
		ManagerTransition.script.onLevelStarted -= startCounting;
		ManagerTransition.script.onLevelClosed -= stopCounting;
		GameStates.onLevelCharacterReady -= checkAndShowInter;
		_isListening = false;
	}
	
	void startCounting() {
		if(_isCounting)
			return;
		
		_routine = incCounter();
		StartCoroutine(_routine);
		
		_isCounting = true;
	}
	
	void stopCounting() {
		if(!_isCounting)
			return;
		
		StopCoroutine(_routine);
		_isCounting = false;
	}
	
	/// <summary>
	/// Increments before the first wait. Example: starting from 0, the counter is 1 at once and
	/// reaches 100 after about 99 seconds.
	/// </summary>
	IEnumerator incCounter() {
		
		while(true) {
			setCounter(getCounter() + 1);
			yield return new WaitForSeconds(1);
		}
	}
	
	void checkAndShowInter() {
		// Counting alone never shows an ad. Example: at 120 with a minimum of 100, it shows and
		// resets to 0; at 80, the count carries over.
		if(getCounter() >= minSecsToWait) {
			_system.getSystem().showAd();
			setCounter(0);
		}
	}
	
	void setCounter(int value) {
		PlayerPrefs.SetInt("ads-inter-spawn-counter", value);
	}
	
	int getCounter() {
		return PlayerPrefs.GetInt("ads-inter-spawn-counter");
	}
}
