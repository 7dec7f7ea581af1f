/*
 * Copies the inspector-set feature flags, drop rate scales and chosen platform into static fields
 * in Awake, so other code can read them without a reference to this component. In the editor,
 * OnValidate overwrites those inspector values with a fixed preset for iOS, Android or Website
 * whenever they change. Until Awake runs, the statics keep their defaults of false and 0.
 */
using UnityEngine;

public class SettingsDaddy : MonoBehaviour 
{
	public static bool USE_ADS;
	public static bool USE_IAP;
	public static bool USE_RATEOURAPP;
	public static bool USE_LOCAL_PUSH;
	public static bool SHOW_MERCHANDISE_BTN;
	public static bool ALL_COSTUMES_AVAILABLE;

	public static float GOLDEN_DROP_RATE_SCALE;
	public static float DROP_RATE_SCALE;

	public enum Platform
	{
		iOS,
		Android,
		Website,
		CustomDebugSettings
	}
	public Platform currentPlatform;
	/// <summary>
	/// Static copy of currentPlatform that IsPlatform compares against; it is only set once Awake
	/// has run.
	/// </summary>
	static Platform _currentPlatform;
	
	
	[Header("Use Settings")]
	[SerializeField]
	bool useAds;
	[SerializeField]
	bool useInAppPurchase;
	[SerializeField]
	bool useRateOurApp;
	[SerializeField]
	bool useLocalPush;
	[SerializeField]
	bool showMerchandiseButton;
	[SerializeField]
	bool allCostumesAvailable;
	
	[Header("Droprate Settings")]
	[SerializeField]
	private float dropRateChance = 1f;
	[SerializeField]
	private float goldenDropRateChance = 1f;
	
	public void Awake()
	{
		USE_ADS = useAds;
		USE_IAP = useInAppPurchase;
		USE_RATEOURAPP = useRateOurApp;
		USE_LOCAL_PUSH = useLocalPush;
		SHOW_MERCHANDISE_BTN = showMerchandiseButton;
		ALL_COSTUMES_AVAILABLE = allCostumesAvailable;
		
		DROP_RATE_SCALE = dropRateChance;
		GOLDEN_DROP_RATE_SCALE = goldenDropRateChance;
		
		_currentPlatform = currentPlatform;
	}
	
	public static bool IsPlatform(Platform type)
	{
		return _currentPlatform == type;
	}
	
	public void OnValidate() 
	{
		// Each validation replaces the hand-set values with the preset for the platform, so edits
		// only persist under CustomDebugSettings.
		if (currentPlatform == Platform.iOS)
		{
			useAds = true;
			useInAppPurchase = true;
			useRateOurApp = true;
			useLocalPush = true;
			showMerchandiseButton = true;
			allCostumesAvailable = false;
			goldenDropRateChance = 1f;
			dropRateChance = 1f;
		}
		else if (currentPlatform == Platform.Android)
		{
			useAds = true;
			useInAppPurchase = true;
			useRateOurApp = true;
			useLocalPush = true;
			showMerchandiseButton = true;
			allCostumesAvailable = false;
			goldenDropRateChance = 1f;
			dropRateChance = 1f;
		}
		else if (currentPlatform == Platform.Website)
		{
			useAds = false;
			useInAppPurchase = false;
			useRateOurApp = false;
			useLocalPush = false;
			showMerchandiseButton = false;
			allCostumesAvailable = false;
			goldenDropRateChance = 1f;
			dropRateChance = 1f;
		}
		else if (currentPlatform == Platform.CustomDebugSettings)
		{
		}
		else 
		{
			// Reached only by a Platform value outside the four named members; it matches the
			// mobile presets except that the merchandise button is hidden.
			useAds = true;
			useInAppPurchase = true;
			useRateOurApp = true;
			useLocalPush = true;
			showMerchandiseButton = false;
			allCostumesAvailable = false;
			goldenDropRateChance = 1f;
			dropRateChance = 1f;
		}
	}
}
