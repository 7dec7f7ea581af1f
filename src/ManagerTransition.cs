/*
 * Keeps one persistent scene-transition controller, reachable through the static script field set
 * in Start. loadNewLevel records the target scene and calls cover, which tweens a square from just
 * past the bottom-left corner to just past the top-right. When the tween finishes, onCovered fires
 * the closing and loading events and loads the scene. Unity's OnLevelWasLoaded then fires the
 * start events and calls reveal, which tweens the square back. onRevealed hides the square and
 * clears _nextLevel, which lets loadNewLevel accept a new request.
 */
using UnityEngine; 
using Holoville.HOTween; 

public class  ManagerTransition : MonoBehaviour {

	// Static
	public static ManagerTransition script;
  	
	private Transform _square;
	private bool _isCovered = false;

	private Vector3 _positionShow;
	private Vector3 _positionHide;

	private Tweener _tween;

	private bool _isInLevel = false;

	private string _nextLevel;

	private bool _isLoading = false;

	private string _lastLoadedLevel = string.Empty;

	public float speed = 0.4f;

	/// <summary>
	/// False, so onCovered loads scenes with the blocking Application.LoadLevel.
	/// </summary>
	private static bool USE_ASYNC = false;

	//----------------------------------------------------------
	// EVENTS
	//----------------------------------------------------------
	public delegate void LevelStarted();
	public event LevelStarted onLevelStarted;

	public delegate void LevelClosed();
	public event LevelClosed onLevelClosed;

	public delegate void NextLevelStartsLoading();
	public event NextLevelStartsLoading onNextLevelStartsLoading;

	public delegate void SceneLoaded();
	public event SceneLoaded onSceneLoaded;

	//----------------------------------------------------------
	// PUBLIC
	//----------------------------------------------------------
	public void Start() {

		ManagerTransition.script = this;

		DontDestroyOnLoad(gameObject); 

		transform.position = Vector3.zero;

		_square = transform.Find("square");

		// Scale square
		var s = Mathf.Max(Statics.script.screenW, Statics.script.screenH) * 0.66f;
		// The square's y scale is 0.66 of the larger screen side, e.g. screenW 10 and screenH 6
		// give 6.6.
		_square.localScale = new Vector3(_square.localScale.x, s, 1);

		float BUFF_Y = 0.4f;
		// Both rest points sit 0.4 past opposite screen corners, e.g. halfScreenW 5 and
		// halfScreenH 3 give hide (-5.4, -3.4) and show (5.4, 3.4).
		_positionHide = new Vector3(-Statics.script.halfScreenW - BUFF_Y, -Statics.script.halfScreenH - BUFF_Y, _square.transform.position.z);
		_positionShow = new Vector3(Statics.script.halfScreenW + BUFF_Y, Statics.script.halfScreenH + BUFF_Y, _square.transform.position.z);

		_square.transform.position = _positionHide;
		_square.gameObject.SetActive(false);

	}

	public void setLastUsedChar(string level) {

		PlayerPrefs.SetString("settings-last-char", level);
		setLastLoadedLevel(level);

	}

	public void setLastLoadedLevel(string level) {

		PlayerPrefs.SetString("settings-last-level", level);

	}

	public void gotoLastLoadedChar() {

		string level = PlayerPrefs.GetString("settings-last-char");

		// A null or empty stored value falls back to "level_1".
		if(level is string == false || level == string.Empty) {
			level = "level_1";
		}

		loadNewLevel(level);

	}

	public void gotoLastLoadedLevel() {

		string level = PlayerPrefs.GetString("settings-last-level");

		if(level is string == false || level == string.Empty) {
			level = "level_1";
		}

		loadNewLevel(level);

	}

	public void loadNewLevel(string level) {

		// _nextLevel stays set from the request until onRevealed, so calls made during a running
		// transition are ignored.
		if(_nextLevel is string) {
			return;
		}

		_isLoading = true;

		_nextLevel = level;
		cover();
		
	}

	public bool isLoadedLevel(string compare) {
		return _lastLoadedLevel == compare;
	}

	//----------------------------------------------------------
	// COVER
	//----------------------------------------------------------
	private void cover() {

		// Guard keeps repeated calls from restarting the cover tween or adding confetti again.
		if(_isCovered) {return;}
		_isCovered = true;

		FrontConfetti.script.add(-1);

		_square.gameObject.SetActive(true);

		SoundEffects.script.play(SoundEffects.script.transition, 0.6f, true);

		killTweens();

		SoundEffects.script.play(SoundEffects.script.transition, -1, true);

		_tween = HOTween.To(_square, speed, new TweenParms()
			.Delay(0)
			.Prop("position", _positionShow)
			.Ease(EaseType.EaseInOutQuart)
			.OnComplete(onCovered)
		);

	}

	private void onCovered() {

		// Target scenes without "level_" in the name count as leaving a level. fireLevelClosed
		// only dispatches if a level was entered.
		if(_nextLevel.Contains("level_") == false) {
			fireLevelClosed();
		}

		if(onNextLevelStartsLoading != null) {
			onNextLevelStartsLoading();
		}

		// Set before loading so isLoadedLevel already reports the incoming scene.
		_lastLoadedLevel = _nextLevel;

		if(USE_ASYNC) {
			Application.LoadLevelAsync(_nextLevel);
		} else {
			Application.LoadLevel(_nextLevel);
		}

	}

	/// <summary>
	/// Called by Unity after each scene load. reveal does nothing when no cover ran, e.g. for the
	/// first scene.
	/// </summary>
	public void OnLevelWasLoaded() {

		if(Application.loadedLevelName.Contains("level_")) {
			fireLevelStarted();
		}

		// Dispatch
		if(onSceneLoaded != null) {
			onSceneLoaded();
		}	

		// Reveal
		reveal();

	}

	private void fireLevelStarted() {

		_isInLevel = true;
		if(onLevelStarted != null) {
			onLevelStarted();
		}
	}

	/// <summary>
	/// _isInLevel makes this fire once per fireLevelStarted.
	/// </summary>
	private void fireLevelClosed() {

		if(_isInLevel == false) {return;}

		_isInLevel = false;
		if(onLevelClosed != null) {
			onLevelClosed();
		}
	}

	public bool isLoading() {
		return _isLoading;
	}


	//----------------------------------------------------------
	// REVEAL
	//----------------------------------------------------------
	private void reveal() {

		if(_isCovered == false) {return;}

		// Loading counts as finished when the reveal starts, not when its tween ends.
		_isLoading = false;


		_isCovered = false;

		FrontConfetti.script.remove();

		SoundEffects.script.play(SoundEffects.script.transitionReversed, 0.6f, true);


		killTweens();

		_tween = HOTween.To(_square, speed, new TweenParms()
			.Delay(0)
			.Prop("position", _positionHide)
			.Ease(EaseType.EaseInOutQuart)
			.OnComplete(onRevealed)
		);

	}

	private void onRevealed() {
		_square.gameObject.SetActive(false);
		// Clearing this reopens loadNewLevel to new requests.
		_nextLevel = null;
	}

	//----------------------------------------------------------
	// HELPERS
	//----------------------------------------------------------
	private void killTweens() {
		// Stops any running tween so the cover and reveal tweens never move the square at the same
		// time.
		if(_tween is Tweener) {
			_tween.Kill();
			_tween = null;
		}
	}


}
