using System;
using UnityEngine;

/// <summary>
/// The run's counters that the goals read. The store visits and the days played in a row are kept in
/// the player's profile.
/// </summary>
public class script_trackables : MonoBehaviour {

	[Serializable]
	public class WeaponTrackableData {
		public int currentKills;

		public int GetCurrentKills() {
			return(currentKills);
		}
	}

	public int currentKills;
	public int currentMultiKill;
	public int currentDistance;
	public int bestDistance;
	public int currentThingsJumped;
	public int currentGravesPickedUp;
	public int currentCornfieldsEntered;
	public int currentForestsEntered;
	public int currentCornfieldsExited;
	public int currentForestsExited;
	public int currentZombieGlances;
	public int currentObjectGlances;
	public int currentMidAirZombiesSawed;
	public int currentMaxKillDistance;
	public int currentMaxGlanceDistance;
	public int currentMaxQuickZombieGlances;
	public int currentWeaponsPickedUp;

	/// <summary>
	/// One record a weapon, indexed as the weapon data is.
	/// </summary>
	public WeaponTrackableData[] weaponData = new WeaponTrackableData[0];

	public int StoreVisited {
		get { return(PlayerProfile.GetIntUnsafe("StoreVisited")); }
		set { PlayerProfile.SetIntUnsafe("StoreVisited", value); }
	}

	public int DaysPlayedConsecutively {
		get { return(PlayerProfile.GetIntUnsafe("DaysPlayedConsecutively")); }
		set { PlayerProfile.SetIntUnsafe("DaysPlayedConsecutively", value); }
	}

	/// <summary>
	/// Brings the streak up to date: a game yesterday adds a day, one today leaves it, and a longer gap
	/// sets it back to 0.
	/// </summary>
	void Start() {
		int today = (int)(DateTime.Today - new DateTime(2000, 1, 1)).TotalDays;
		int daysSincePlayed = today - PlayerProfile.GetIntUnsafe("LastDayPlayed");
		if(daysSincePlayed == 1) {
			DaysPlayedConsecutively += 1;
		} else if(daysSincePlayed > 1) {
			DaysPlayedConsecutively = 0;
		}
		PlayerProfile.SetIntUnsafe("LastDayPlayed", today);
	}

	public WeaponTrackableData GetWeaponTrackableData(int weapon) {
		return(weaponData[weapon]);
	}

	/// <summary>
	/// True when this run's distance beats the best.
	/// </summary>
	public bool HighScoreSet() {
		return(currentDistance > bestDistance);
	}
}
