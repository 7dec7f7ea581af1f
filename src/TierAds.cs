/*
 * Adds to Tier a "max-reached" HintMessage, found in Awake. remove hides it before the base
 * removal, and displayMaxReached shows it.
 */
using UnityEngine;

public class TierAds : Tier {

	private Transform _maxReachedText;
	private HintMessage _reachedTextScript;

	public void Awake() {

		_maxReachedText = transform.Find("max-reached");
		_reachedTextScript = _maxReachedText.gameObject.GetComponent<HintMessage>();

	}

	public override void remove() {

		_reachedTextScript.hide();
		base.remove();

	}

	public void displayMaxReached() {
		_reachedTextScript.show();
	}

}
