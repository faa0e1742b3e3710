/*
 * Keeps mobile screens awake for the scene. In debug builds, while the game runs, keys drive test
 * actions: P toggles pause, R reloads the level, Home restarts through the restart manager, Z
 * moves the debug UI and U switches window resolution.
 */
using UnityEngine;

public class script_gameGUI : MonoBehaviour {

	public GameObject debugUI;			// this object needs to be active even when pausing, so that it can toggle itself
	/// <summary>
	/// Shared static pause flag. It starts true, and in this class only the P and R keys change it.
	/// </summary>
	public static bool gamePaused = true;

	private bool debugUIToggle = true;
	private bool debugScreenRes = true;

	// Use this for initialization
	void Start () {
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			Screen.sleepTimeout = SleepTimeout.NeverSleep;			// disallow the device from sleeping during gameplay
		}
	}

	void OnDestroy() {
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			Screen.sleepTimeout = SleepTimeout.SystemSetting;			// restore the system sleep setting
		}

	}

	void LateUpdate() {
		if(Debug.isDebugBuild && script_moveAction.gameGoing) {		// Debug keys
			if(Input.GetKeyDown(KeyCode.P)) {
				// Pausing zeroes time scale and listener volume together, and unpausing restores
				// both to 1.
				if(Time.timeScale == 0)
				{
					gamePaused = false;
					AudioListener.volume = 1;
					Time.timeScale = 1;
				} else
				{
					Time.timeScale = 0;
					gamePaused = true;
					AudioListener.volume = 0;
				}
			}
			if(Input.GetKeyDown(KeyCode.R)) {
				gamePaused = false;
				Time.timeScale = 1;
				AdManager.StopPreloadingAds();
				AdManager.HideBannerAds();
				Input.multiTouchEnabled = true;
				// Time scale is reset before the reload so the new scene does not start frozen.
				Application.LoadLevel("deadrush_dynamic");
			}
			if(Input.GetKeyDown(KeyCode.Home)) {
				IntoTheDead.Instance.restartManager.Restart();
			}
			if(Input.GetKeyDown(KeyCode.Z)) {
				if(debugUIToggle) {
					debugUI.transform.position = Vector3.zero;
					debugUIToggle = false;
				} else {
					debugUI.transform.position = Vector3.up;
					debugUIToggle = true;
				}
			}
			if(Input.GetKeyDown(KeyCode.U)) {
				if(debugScreenRes) {
					Screen.SetResolution(1024, 768, false);
					debugScreenRes = false;
				} else {
					Screen.SetResolution(960, 640, false);
					debugScreenRes = true;
				}
			}
		}
	}
}
