/*
 * Runs the persistent on-screen button bar. Start finds the buttons by child name, builds the mode
 * lists, pins the right and left containers to the bottom screen corners, and hooks each button's
 * tap to a handler. Every frame, Update hit-tests a new left click against the visible buttons: a
 * hit plays a click sound and fires that button's tap, and a miss is reported as a game tap.
 * setMode shows one mode list at a time, stacks its buttons downward and raises onModeChange. The
 * handlers load other levels, open the score menus or raise onRequestRestart.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainUI : MonoBehaviour
{
	public delegate void RequestRestart ();
	public delegate void GameTap ();
	public delegate void ModeChange ();

	public event RequestRestart onRequestRestart;
	public event GameTap onGameTap;
	public event ModeChange onModeChange;

	// - singleton instance, kinda
	public static MainUI	script				= null;

	// - interaction
	public bool				clickUsed			= false;

	// - positions
	[HideInInspector]public Vector3			giftPosition;


	// - private
	private GameObject	_btnRestart;
	private GameObject	_btnWalkIn;
	private GameObject	_btnScore;
	private GameObject	_btnPlus;
	private GameObject	_btnClose;
	private GameObject	_btnGifts;
	private GameObject	_btnHighscore;
	private GameObject	_btnAchievements;
	private Camera 		_cameraUI;
	private Transform		_containerRight;
	private Transform		_containerLeft;
	private float			_lastTimeRestart;

	[HideInInspector]public UIButtonEffect	effectBtnRestart;
	[HideInInspector]public UIButtonEffect	effectBtnWalkIn;
	[HideInInspector]public UIButtonEffect	effectBtnScore;
	[HideInInspector]public UIButtonEffect	effectBtnPlus;
	[HideInInspector]public UIButtonEffect	effectBtnClose;
	[HideInInspector]public UIButtonEffect	effectBtnGifts;
	/// <summary>
	/// Buttons that setMode positions or hides, in top-to-bottom order; Start replaces this list
	/// with a filled one.
	/// </summary>
	private List<UIButtonEffect>	_allButtons			= new List<UIButtonEffect>();
	/// <summary>
	/// Buttons hit-tested on each click, in priority order; besides the layout buttons it holds the
	/// gift button and the two buttons inside the score collapse menu.
	/// </summary>
	private List<UIButtonEffect>	_checkButtons;
	/// <summary>
	/// Concatenated game object names of the last applied mode; setMode compares a new key against
	/// it to skip reapplying the same set.
	/// </summary>
	string 							_currMode			= "";

	/// <summary>
	/// Button sets that callers pass to setMode; a button also needs to be in the click list to
	/// respond to taps.
	/// </summary>
	[HideInInspector]public List<UIButtonEffect>	modeInGame;
	[HideInInspector]public List<UIButtonEffect>	modeFull;
	[HideInInspector]public List<UIButtonEffect>	modeUnwrap;
	[HideInInspector]public List<UIButtonEffect>	modeClose;

	private CollapseMenu	_collapseBtnScore;
	private UIButtonEffect	_effectBtnHighscore;
	private UIButtonEffect	_effectBtnAchievements;


	[HideInInspector]public RotateButton	buttonRotateRestart;



	public void Start()
	{
		// Publishes this component through the static field that other code uses to reach it.
		script	= this;

		// Keeps the UI across level loads, so the event subscriptions made below stay in place.
		DontDestroyOnLoad( this );
		// Reads Statics.script, so that instance must already be assigned when this Start runs.
		_cameraUI			= Statics.script.cameraUI;
		_containerRight 	= transform.Find("container-right");
		_containerLeft 		= transform.Find("container-left");

		// - button right
		_btnRestart		= _containerRight.Find("icon-restart")	.gameObject;
		_btnWalkIn		= _containerRight.Find("icon-walk-in")	.gameObject;
		_btnScore		= _containerRight.Find("icon-score")	.gameObject;
		_btnPlus		= _containerRight.Find("icon-plus")		.gameObject;
		_btnClose		= _containerRight.Find("icon-close")	.gameObject;
		_btnGifts		= _containerLeft .Find("icon-gift")		.gameObject;
		_collapseBtnScore	= _btnScore.GetComponent<CollapseMenu>();
		// The highscore and achievements buttons live inside the score button's collapse menu
		// container, not in the right container.
		_btnHighscore		= _collapseBtnScore.container.Find("icon-highscore").gameObject;
		_btnAchievements	= _collapseBtnScore.container.Find("icon-achievements").gameObject;
		_effectBtnAchievements	= _btnAchievements.GetComponent<UIButtonEffect>();
		_effectBtnHighscore = _btnHighscore.GetComponent<UIButtonEffect>();

		effectBtnRestart		= _btnRestart	.GetComponent<UIButtonEffect>();
		effectBtnWalkIn			= _btnWalkIn	.GetComponent<UIButtonEffect>();
		effectBtnScore			= _btnScore		.GetComponent<UIButtonEffect>();
		effectBtnPlus			= _btnPlus		.GetComponent<UIButtonEffect>();
		effectBtnClose			= _btnClose		.GetComponent<UIButtonEffect>();
		effectBtnGifts			= _btnGifts		.GetComponent<UIButtonEffect>();

		_allButtons				= new List<UIButtonEffect>(){ effectBtnRestart, effectBtnWalkIn, effectBtnScore,effectBtnPlus,effectBtnClose } ;
		_checkButtons			= new List<UIButtonEffect>(){ effectBtnRestart, effectBtnWalkIn, effectBtnScore,
															 effectBtnPlus, effectBtnClose, effectBtnGifts,
															 _effectBtnAchievements, _effectBtnHighscore };

		modeInGame				= new List<UIButtonEffect>(){ effectBtnRestart, effectBtnGifts };
		modeFull				= new List<UIButtonEffect>(){ effectBtnRestart, effectBtnWalkIn, effectBtnScore,effectBtnPlus };
		modeUnwrap				= new List<UIButtonEffect>(){ effectBtnWalkIn };
		modeClose 				= new List<UIButtonEffect>(){ effectBtnClose };

		buttonRotateRestart				= _btnRestart .GetComponent<RotateButton>();

		// Places each container 0.68 world units in from its bottom corner; with a half screen
		// size of (5, 3), the right container lands at (4.32, -2.32, 0).
		_containerRight.position 		= new Vector3( Statics.script.halfScreenSize.x - 0.68f, -Statics.script.halfScreenSize.y + 0.68f, 0.0f);
		_containerLeft.position 		= new Vector3(-Statics.script.halfScreenSize.x + 0.68f, -Statics.script.halfScreenSize.y + 0.68f, 0.0f);

		// Read after the containers are moved, so it holds the gift button's final world position.
		giftPosition					= _btnGifts.transform.position;

		// Hides every layout button before any mode is set, so the first setMode starts from a
		// hidden bar.
		int len = _allButtons.Count;
		for (int i = 0; i < len; i++)
		{
			_allButtons[i].hide(0.0f, 0.0f);
		}

		// The whole UI stays inactive until setMode activates it.
		gameObject.SetActive(false);

		// Taps arrive when checkButtons calls fireUseTap on the button; the close button gets no
		// handler here.
		effectBtnScore.onUseTap			+= score;
		effectBtnRestart.onUseTap		+= restart;
		effectBtnWalkIn.onUseTap		+= walkIn;
		effectBtnPlus.onUseTap			+= settings;
		effectBtnGifts.onUseTap			+= gifts;
		_effectBtnAchievements.onUseTap	+= achievements;
		_effectBtnHighscore.onUseTap	+= highscore;

		// Closes the score menu whenever a new level begins loading.
		ManagerTransition.script.onNextLevelStartsLoading	+= onLevelChange;

	}

	private void onLevelChange()
	{
		_collapseBtnScore.close();
	}




	public void Update()
	{
		checkButtons();
	}

	/// <summary>
	/// Builds a key from the names of the buttons in active and returns early if it matches the
	/// current mode. Otherwise it activates the UI, shows the members of active in layout order and
	/// hides the rest. Then it stores the key and raises onModeChange.
	/// </summary>
	public void setMode( List<UIButtonEffect> active )
	{
		int len = active.Count;
		string tmpMode = string.Empty;
			    
		for (int i = 0; i < len; i++)
		{
			// The key depends on the order of active, so the same buttons in another order count
			// as a new mode.
			tmpMode += active[i].gameObject.name;
		}
		
		if ( tmpMode == _currMode )
		{
			return;
		}


		gameObject.SetActive(true);
		
		len = _allButtons.Count;


		UIButtonEffect 	effectButton	= null;
		// Each shown button gets the previous local y minus 2.2, so the first three get -0.9, -3.1
		// and -5.3.
		float			tNextPosY		= -0.9f;

		for (int i = 0; i < len; i++)
		{
			effectButton = _allButtons[i];
			// Stacking follows the layout list order, not the order of active.
			if (active.Contains(effectButton) == true)
			{
				effectButton.show( 0.8f, tNextPosY);
				tNextPosY -= 2.2f;
			}
			else
			{
				effectButton.hide(0.0f, 0.5f);
			}
		}

		_currMode = tmpMode;

		// Raised only when the key actually changed, since an unchanged mode returned earlier.
		if ( onModeChange != null )
		{
			onModeChange();
		}
	}


	/// <summary>
	/// Returns the name key, not a list; an empty string means no mode has been set yet.
	/// </summary>
	public string getMode()
	{
		return _currMode;
	}


	public bool isGiftIconVisible()
	{
		return effectBtnGifts.isVisible();
	}


	public GameObject getGiftIcon()
		{
		return _btnGifts;
	}


	// walk in
	public bool isWalkinVisible()
	{
		return effectBtnWalkIn.isVisible();
	}

	public GameObject getWalkinIcon()
	{
		return _btnWalkIn;
	}

	private void checkButtons()
	{
		// Escape quits the application before any click handling.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}

		// Reset every frame, so clickUsed reports only a button hit from the current frame.
		clickUsed = false;
		if ( Input.GetMouseButtonDown(0) == true)
		{
			// Converts the screen position through the UI camera so it can be tested against the
			// buttons' 2D colliders.
			Vector2	mousePos = _cameraUI.ScreenToWorldPoint(Input.mousePosition);

			UIButtonEffect	buttonEffect			= null;
			int				len						= _checkButtons.Count;
			for (int i = 0; i < len; i++)
			{
				buttonEffect						= _checkButtons[i];

				if ((buttonEffect.isVisible() == true) && (buttonEffect.collider2D.OverlapPoint(mousePos) == true))
				{
					clickUsed						= true;
					SoundEffects.script.play(SoundEffects.script.click);
					buttonEffect.fireUseTap();
					// Only the first visible button under the pointer, in list order, receives the
					// tap.
					break;
				}
			}
		}

		if (clickUsed == false)
		{
			bool isClick = Input.GetMouseButtonDown(0);
			// A game tap needs a subscriber, and it is ignored while timeSinceLevelLoad is still
			// zero.
			if ((isClick == true) && (Time.timeSinceLevelLoad > 0.0f) && (onGameTap != null))
			{
				// - click on the screen not on the menu?
				_collapseBtnScore.close();
				onGameTap();
			}
		}
	}

	private void score()
	{
		// The score button only opens or closes its collapse menu; highscore and achievements
		// close it again before opening their screens.
		_collapseBtnScore.toogle();
	}

	private void highscore()
	{
		GA.API.Design.NewEvent(StringUtils.replaceUnderscoreWithDashes(Application.loadedLevelName) + ":view-highscore");

		_collapseBtnScore.close();
		ProgressionManager.getInstance().openScoreboard();
	}

	private void achievements()
	{
		GA.API.Design.NewEvent(StringUtils.replaceUnderscoreWithDashes(Application.loadedLevelName) + ":view-achievements");

		_collapseBtnScore.close();
		ProgressionManager.getInstance().openAchievements();
	}

	private void gifts()
	{
		// Tapping gifts while already in that level plays the refusal sound instead of reloading
		// it; walkIn follows the same rule.
		if ( ManagerTransition.script.isLoadedLevel("gift_unwrapping") )
		{
			SoundEffects.script.play(SoundEffects.script.clickNo);
			return;
		}

		GA.API.Design.NewEvent(StringUtils.replaceUnderscoreWithDashes(Application.loadedLevelName) + ":gifts");
		ManagerTransition.script.loadNewLevel("gift_unwrapping");
	}

	private void walkIn()
	{
		if ( ManagerTransition.script.isLoadedLevel("walk_in_closet") )
		{
			SoundEffects.script.play(SoundEffects.script.clickNo);
			return;
		}

		GA.API.Design.NewEvent(StringUtils.replaceUnderscoreWithDashes(Application.loadedLevelName) + ":walk-in-closet");
		ManagerTransition.script.loadNewLevel("walk_in_closet");
	}
	
	private void settings()
	{
		GA.API.Design.NewEvent(StringUtils.replaceUnderscoreWithDashes(Application.loadedLevelName) + ":plus-menu");
		ManagerTransition.script.loadNewLevel("settings");
	}

	private void restart()
	{
		float	newTime 	= Time.time;
		// _lastTimeRestart starts at zero, so a restart in the first half second of play is
		// refused.
		float	dif			= newTime - _lastTimeRestart;
		if (dif < 0.5f)	// minimum half a second between restarting the level
		{
			SoundEffects.script.play(SoundEffects.script.clickNo);
			return;
		}
		_lastTimeRestart	= newTime;

		SoundEffects.script.play(SoundEffects.script.click);
		// Spins the restart icon before the restart request goes out to subscribers.
		buttonRotateRestart.rotate(0.0f);

		if (onRequestRestart != null)
		{
			onRequestRestart();
		}
	}
}
