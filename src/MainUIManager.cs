/*
 * Runs the main on-screen button bar. Awake builds the button groups and pins three containers
 * near the screen corners. Start wires each button to scene loads, analytics or events, and Update
 * hit-tests mouse presses every frame. Callers choose a layout by passing one of the public mode
 * lists to SetMode, which stacks those buttons in their parent containers and hides the rest. A
 * press that hits no visible button, or a Space press, is raised as onGameTap. The replay button
 * can be removed from every list at runtime once recording is found unavailable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class MainUIManager : Manager<MainUIManager>
{
	public delegate void MainUIEvent();
	/// <summary>
	/// Raised by Restart, which refuses presses that come less than 0.5 s after the last accepted
	/// one.
	/// </summary>
	public event MainUIEvent onRequestRestart;
	public event MainUIEvent onGameTap;
	/// <summary>
	/// Raised at the end of SetMode, and only when the requested layout differs from the current
	/// one.
	/// </summary>
	public event MainUIEvent onModeChange;
	
	[SerializeField]
	private Transform _containerRight;
	[SerializeField]
	private Transform _containerLeft;
	[SerializeField]
	private Transform _containerTopLeft;
	[SerializeField]
	private CollapseMenu _collapseBtnScore;
	[SerializeField]
	private UIButtonEffect _effectBtnHighscore;
	[SerializeField]
	private UIButtonEffect _effectBtnAchievements;
	
	public RotateButton buttonRotateRestart;

	public UIButtonEffect effectBtnRestart;
	public UIButtonEffect effectBtnWalkIn;
	public UIButtonEffect effectBtnScore;
	public UIButtonEffect effectBtnPlus;
	public UIButtonEffect effectBtnClose;
	public UIButtonEffect effectBtnGifts;
	public UIButtonEffect effectBtnMech;
	public UIButtonEffect effectBtnReplay;
	public UIButtonEffect effectBtnChange;
	public UIButtonEffect effectBtnLuck;

	/// <summary>
	/// Buttons that SetMode shows or hides; their order here sets the stacking order inside each
	/// container.
	/// </summary>
	private List<UIButtonEffect> _allButtons = new List<UIButtonEffect>();
	private List<UIButtonEffect> _checkButtons;
	
	/// <summary>
	/// Concatenated game object names of the active mode's buttons. It starts empty, so calling
	/// SetMode with an empty list before any other mode returns early and hides nothing.
	/// </summary>
	private string _currModeId = string.Empty;

	[HideInInspector]
	public List<UIButtonEffect> modeInGame;
	[HideInInspector]
	public List<UIButtonEffect> modeInGameEnd;
	[HideInInspector]
	public List<UIButtonEffect> modeFull;
	[HideInInspector]
	public List<UIButtonEffect> modeUnwrap;
	[HideInInspector]
	public List<UIButtonEffect> modeClose;
	[HideInInspector]
	public List<UIButtonEffect> modeGifts;
	[HideInInspector]
	public List<UIButtonEffect> modeCloseWithMechandise;

	/// <summary>
	/// Reset on every CheckButtons call and set only in the frame where a press lands on a visible
	/// button.
	/// </summary>
	[HideInInspector]
	public bool clickUsed = false;
	/// <summary>
	/// Captured at the end of Awake, after the containers have been moved, so it holds the icon's
	/// final corner position.
	/// </summary>
	[HideInInspector]
	public Vector3 giftPosition;

	private List<UIButtonEffect> _currMode;
	private Camera _cameraUI;
	/// <summary>
	/// Starts at 0, so Restart refuses presses while Time.time is still below 0.5.
	/// </summary>
	private float _lastTimeRestart;

	public override void Awake ()
	{
		base.Awake();

		_cameraUI = CameraUtils.FindCameraByName("CameraUI");

		if (SettingsDaddy.ALL_COSTUMES_AVAILABLE)
		{
			GetGiftIcon().SetActive(false);
		}

		_allButtons = new List<UIButtonEffect>()
		{
			this.effectBtnGifts,
			this.effectBtnRestart,
			this.effectBtnWalkIn,
			this.effectBtnScore,
			this.effectBtnChange,
			this.effectBtnPlus,
			this.effectBtnClose,
			this.effectBtnMech,
			this.effectBtnReplay,
			this.effectBtnLuck
		};

		// Unlike _allButtons, this includes the achievements and highscore buttons, which are
		// hit-tested but never shown or hidden by SetMode.
		_checkButtons = new List<UIButtonEffect>()
		{
			this.effectBtnGifts,
			this.effectBtnRestart,
			this.effectBtnWalkIn,
			this.effectBtnScore,
			this.effectBtnChange,
			this.effectBtnPlus,
			this.effectBtnClose,
			this.effectBtnMech,
			this.effectBtnReplay,
			this._effectBtnAchievements,
			this._effectBtnHighscore,
			this.effectBtnLuck
		};

		modeFull = new List<UIButtonEffect>()
		{
			this.effectBtnGifts,
			this.effectBtnRestart,
			this.effectBtnChange,
			this.effectBtnWalkIn,
			this.effectBtnScore,
			this.effectBtnPlus
		};

		modeInGame = new List<UIButtonEffect>()
		{
			this.effectBtnGifts,
			this.effectBtnRestart
		};

		modeInGameEnd = new List<UIButtonEffect>()
		{
			this.effectBtnGifts,
			this.effectBtnRestart,
			this.effectBtnReplay
		};

		modeUnwrap = new List<UIButtonEffect>()
		{
			this.effectBtnGifts,
			this.effectBtnWalkIn
		};

		modeClose = new List<UIButtonEffect>()
		{
			this.effectBtnGifts,
			this.effectBtnClose
		};

		modeGifts = new List<UIButtonEffect>()
		{
			this.effectBtnGifts,
			this.effectBtnLuck,
			this.effectBtnClose
		};

		modeCloseWithMechandise = new List<UIButtonEffect>()
		{
			this.effectBtnGifts,
			this.effectBtnClose,
			this.effectBtnMech
		};

		// Each container sits 0.68 world units inside its corner; for example, with halfScreenSize
		// (5, 3) the right container lands at (4.32, -2.32).
		_containerRight.position = new Vector3(Manager<StaticsManager>.script.halfScreenSize.x - 0.68f, -Manager<StaticsManager>.script.halfScreenSize.y + 0.68f, 0);
		_containerLeft.position = new Vector3(-Manager<StaticsManager>.script.halfScreenSize.x + 0.68f, -Manager<StaticsManager>.script.halfScreenSize.y + 0.68f, 0);
		_containerTopLeft.position = new Vector3(-Manager<StaticsManager>.script.halfScreenSize.x + 0.68f, Manager<StaticsManager>.script.halfScreenSize.y - 0.68f, 0);
		giftPosition = GetGiftIcon().transform.position;

		// A zero-duration hide makes every button start hidden, so nothing appears until SetMode
		// is called.
		int allLength = _allButtons.Count;
		for (int i = 0; i < allLength; i++)
		{
			_allButtons[i].Hide(0, 0);
		}
	}

	public void Start()
	{
		effectBtnScore.onButtonClick += Score;
		effectBtnRestart.onButtonClick += Restart;
		effectBtnWalkIn.onButtonClick += OnWalkIn;
		effectBtnPlus.onButtonClick += OnSettings;
		effectBtnGifts.onButtonClick += OnGifts;
		effectBtnMech.onButtonClick += OnMechandise;
		effectBtnReplay.onButtonClick += OnReplay;
		effectBtnChange.onButtonClick += OnChangeChar;
		_effectBtnAchievements.onUseTap += OnAchievements;
		_effectBtnHighscore.onUseTap += OnHighscore;

		Manager<SceneControlManager>.script.onNextLevelStartsLoading += OnLevelChange;

		// If recording is already ready, the check runs at once; otherwise it waits for either the
		// ready event or the disabled event.
		if (!Manager<EveryplayManager>.script.IsReady())
		{
			Manager<EveryplayManager>.script.onReady += OnEveryplayReady;
			Manager<EveryplayManager>.script.onDisabled += OnEveryplayDeactivated;
		}
		else
		{
			OnEveryplayReady();
		}
	}

	private void OnEveryplayReady()
	{
		// Unsubscribes itself so the capability check runs once; the onDisabled handler stays
		// attached.
		Manager<EveryplayManager>.script.onReady -= OnEveryplayReady;

		if (!Manager<EveryplayManager>.script.CanRecord())
		{
			RemoveReplayButton();
		}
	}

	private void OnEveryplayDeactivated()
	{
		Manager<EveryplayManager>.script.onDisabled -= OnEveryplayDeactivated;
		RemoveReplayButton();
	}

	/// <summary>
	/// Removing the button from all three lists means later SetMode calls never show it and
	/// CheckButtons never hits it.
	/// </summary>
	private void RemoveReplayButton()
	{
		effectBtnReplay.Hide(0, 0.5f);
		modeInGameEnd.Remove(effectBtnReplay);
		_allButtons.Remove(effectBtnReplay);
		_checkButtons.Remove(effectBtnReplay);
	}

	private void OnChangeChar()
	{
		string levelName = string.Empty;

		Manager<SoundLibManager>.script.Play("whistle");

		// Switches between the two levels. In any other scene levelName stays empty and is passed
		// as is to tracking and loading.
		if (Manager<SceneControlManager>.script.IsCurrentScene("level_1"))
		{
			levelName = "level_2";
		}
		else if (Manager<SceneControlManager>.script.IsCurrentScene("level_2"))
		{
			levelName = "level_1";
		}

		Manager<AnalyticsManager>.script.TrackEvent(levelName + ":char-change-btn-click");
		Manager<SceneControlManager>.script.LoadNewLevel(levelName, true);
	}

	private void OnLevelChange()
	{
		_collapseBtnScore.Close();
	}

	public void Update()
	{
		CheckButtons();
	}

	/// <summary>
	/// Shows the given buttons and hides the others, unless the same layout (judged by button
	/// names) is already applied.
	/// </summary>
	public void SetMode(List<UIButtonEffect> active)
	{
		int allLength = active.Count;
		string currModeId = string.Empty;

		for (int i = 0; i < allLength; i++)
		{
			currModeId += active[i].gameObject.name;
		}

		// Layout identity is the joined names, so the same buttons in a different order count as a
		// new mode.
		if (currModeId == _currModeId)
		{
			return;
		}

		Log("mode : " + currModeId);

		allLength = _allButtons.Count;
		UIButtonEffect currButton = null;	

		// Next free y offset per container, keyed by container name. Each active button must sit
		// directly under one of the three containers.
		Hashtable positions = new Hashtable();
		positions[_containerRight.name] = -0.9F;
		positions[_containerLeft.name] = 0.55F;
		positions[_containerTopLeft.name] = 0.55F;

		for (int i = 0; i < allLength; i++)
		{
			currButton = _allButtons[i];

			if (active.Contains(currButton))
			{
				float posY = (float)positions[currButton.transform.parent.name];
				currButton.Show(0.8F, posY);

				// Right-side buttons stack downward from -0.9 (-0.9, -3.1, -5.3…); left-side
				// buttons stack upward from 0.55 (0.55, 2.35, 4.15…). Slots follow _allButtons
				// order, not the order of the active list.
				if(currButton.transform.parent == _containerRight)
				{
					posY-= 2.2F;
				}
				else
				{
					posY += 1.8F;
				}

				positions[currButton.transform.parent.name] = posY;
			}
			else
			{
				currButton.Hide(0, 0.5f);
			}
		}

		_currModeId = currModeId;
		// Kept as a reference, so IsCurrentMode matches only this exact list object.
		_currMode = active;

		if (onModeChange != null) onModeChange();
	}

	public string GetModeId()
	{
		return _currModeId;
	}

	public List<UIButtonEffect> GetMode()
	{
		return _currMode;
	}

	public bool IsGiftIconVisible()
	{
		return effectBtnGifts.IsVisible();
	}

	public GameObject GetGiftIcon()
	{
		return effectBtnGifts.gameObject;
	}

	public bool IsWalkinVisible()
	{
		return effectBtnWalkIn.IsVisible();
	}

	public GameObject GetWalkinIcon()
	{
		return effectBtnWalkIn.gameObject;
	}

	public bool IsCurrentMode(List<UIButtonEffect> mode)
	{
		// Reference comparison: a different list holding the same buttons returns false.
		return _currMode == mode;
	}

	private void CheckButtons()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit(); 
		}

		clickUsed = false;

		if (Input.GetMouseButtonDown(0))
		{
			// Converts the press to world space so it can be tested against each button's
			// Collider2D.
			Vector2 worldPosition = _cameraUI.ScreenToWorldPoint(Input.mousePosition);

			UIButtonEffect button = null;
			int buttonsLength = _checkButtons.Count;
			for (int i = 0; i < buttonsLength; i++)
			{
				button = _checkButtons[i];

				// The first visible match in _checkButtons order wins; the break ensures one press
				// fires at most one button.
				if (button.IsVisible() && button.GetComponent<Collider2D>().OverlapPoint(worldPosition))
				{
					clickUsed = true;
					Manager<SoundLibManager>.script.Play("click");
					button.FireUseTap();
					break;
				}
			}
		}

		if (!clickUsed)
		{
			bool tap = Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0);

			// The timeSinceLevelLoad check drops taps on the first frame after a level load. The
			// score menu is closed before the tap is raised.
			if (tap && Time.timeSinceLevelLoad > 0 && onGameTap != null)
			{
				_collapseBtnScore.Close();
				onGameTap();
			}
		}
	}

	private void Score()
	{
		_collapseBtnScore.Toogle();
	}

	private void OnHighscore()
	{
		Manager<AnalyticsManager>.script.TrackEvent(SceneManager.GetActiveScene().name + ":view-highscore");
		_collapseBtnScore.Close();
		HighscoreManager.native.ShowLeaderBoard();
	}

	private void OnAchievements()
	{
		Manager<AnalyticsManager>.script.TrackEvent(SceneManager.GetActiveScene().name + ":view-achievements");
		_collapseBtnScore.Close();
		AchievementsManager.native.ShowAchievements();
	}

	private void OnGifts()
	{
		// Refuses with a "no" sound when both ads and purchases are off and every gift is already
		// unwrapped.
		if (!SettingsDaddy.USE_ADS && !SettingsDaddy.USE_IAP && Manager<GiftManager>.script.GetStatus () == GiftManager.EVERYTHING_UNWRAPPED)
		{
			Manager<SoundLibManager>.script.Play("clickNo");
			return;
		}


		// Also refuses while the gift scene is already open, so it is not loaded again.
		if (Manager<SceneControlManager>.script.IsCurrentScene("gift_unwrapping"))
		{
			Manager<SoundLibManager>.script.Play("clickNo");
			return;
		}

		Manager<AnalyticsManager>.script.TrackEvent(SceneManager.GetActiveScene().name + ":gifts");
		Manager<SceneControlManager>.script.LoadNewLevel("gift_unwrapping", true);
	}

	private void OnMechandise()
	{
		Manager<AnalyticsManager>.script.TrackEvent(SceneManager.GetActiveScene().name + ":mechandise");
		Application.OpenURL("http://shop.gamestudio.example");
	}

	private void OnReplay()
	{
		Manager<AnalyticsManager>.script.TrackEvent(SceneManager.GetActiveScene().name + ":brag:everyplay-main-ui");
		Manager<EveryplayManager>.script.PlayLastRecording();
	}

	private void OnWalkIn()
	{
		// Refuses to reload the closet level when it is already the current one.
		if (Manager<SceneControlManager>.script.IsLevel("walk_in_closet"))
		{
			Manager<SoundLibManager>.script.Play("clickNo");
			return;
		}

		Manager<AnalyticsManager>.script.TrackEvent(SceneManager.GetActiveScene().name + ":walk-in-closet");
		Manager<SceneControlManager>.script.LoadNewLevel("walk_in_closet", true);
	}

	private void OnSettings()
	{
		Manager<AnalyticsManager>.script.TrackEvent(SceneManager.GetActiveScene().name + ":plus-menu");
		Manager<SceneControlManager>.script.LoadNewLevel("settings", true);
	}

	private void Restart()
	{
		// Debounce example: an accepted press at 10.0 followed by one at 10.3 gives a delta of
		// 0.3, which is refused. The timestamp is not updated on refusal, so a press at 10.6
		// (delta 0.6) is accepted.
		float now = Time.time;
		float deltaTime = now - _lastTimeRestart;
		if (deltaTime < 0.5F)
		{
			Manager<SoundLibManager>.script.Play("clickNo");
			return;
		}

		_lastTimeRestart = now;
		buttonRotateRestart.Rotate();

		if (onRequestRestart != null) onRequestRestart();
	}
}
