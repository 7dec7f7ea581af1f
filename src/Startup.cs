/*
 * Shows a white background while the singleton systems are created and the last level is loaded;
 * when that load begins, it removes the logo and restores the camera's original color.
 */
using UnityEngine;

public class Startup : MonoBehaviour {
	private Color _origColor;
	
	[SerializeField]
	private Camera _bgCam;
	
	public void Start() {
		_origColor = _bgCam.backgroundColor;
		_bgCam.backgroundColor = Color.white;
		createSystems();
	}
	
	private void createSystems() {
		Shop.getInstance();
		GiftManager.getInstance();
		SaveDataManager.getInstance().init();
		ProgressionManager.getInstance().authenticate();
				
		ManagerTransition.script.onNextLevelStartsLoading += removeLogo;
		ManagerTransition.script.gotoLastLoadedLevel();		
	}
	
	private void removeLogo()
	{
		// Unsubscribes first so later level loads do not run this cleanup again.
		ManagerTransition.script.onNextLevelStartsLoading -= removeLogo;
		if(SetSnailLogo.script)
			Destroy(SetSnailLogo.script.gameObject);
		_bgCam.backgroundColor = _origColor;

	}
}
