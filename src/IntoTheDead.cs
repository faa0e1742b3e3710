using UnityEngine;

/// <summary>
/// The game's singleton. It makes the managers and the string table when it wakes.
/// </summary>
public class IntoTheDead : MonoBehaviour {

	public enum GAME_MODE {
		NORMAL,
		MASSACRE
	}

	public static IntoTheDead Instance;

	public GAME_MODE mode;

	public script_restartManager restartManager;
	public script_perkManager perkManager;
	public script_unlockManager unlockManager;
	public StringTable strings;

	void Awake() {
		Instance = this;
		restartManager = new script_restartManager();
		perkManager = new script_perkManager();
		unlockManager = new script_unlockManager();
		strings = new StringTable();
	}

	public static IntoTheDead GetInstance() {
		return(Instance);
	}

	public GAME_MODE GetMode() {
		return(mode);
	}

	/// <summary>
	/// Two or more cores count as fast.
	/// </summary>
	public static bool isDeviceFast() {
		return(SystemInfo.processorCount >= 2);
	}
}
