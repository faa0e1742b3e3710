/*
 * Tracks one micro-goal for a player. A per-type checker turns run statistics from a
 * script_trackables into a progress count against target, and the goal's progress, achieved flag
 * and an extra integer are saved to PlayerProfile. Init or Check(tracker) stores the tracker, and
 * Check dispatches on goal. Cumulative goals add the current run's count to previous, which only
 * Save or Load move forward, so repeated checks within a run do not double count. The previous
 * values let the UI show what changed since the last save, and display text is built from
 * localisation keys.
 */
using System;
using UnityEngine;

[Serializable]
public class script_microgoals
{
	[Serializable]
	public enum MG_CATEGORY
	{
		KILLS,
		RUN,
		SKILL
	}

	[Serializable]
	public enum MG_TYPE
	{
		SINGLE_RUN_KILLS,
		TOTAL_KILLS,
		WEAPON_KILLS,
		ONE_SHOT_KILLS,
		SINGLE_RUN_DISTANCE,
		TOTAL_DISTANCE,
		FENCES_JUMPED,
		GRAVES_LOOTED,
		AREA_ENTERED,
		DISTANCE_FAILED,
		NO_WEAPON_HIGHSCORES,
		GLANCE_ZOMBIES,
		GLANCE_TREES,
		MID_AIR_CHAINSAW,
		NO_KILL_DISTANCE,
		THROUGH_AREA,
		NO_PICKUPS,
		NO_CONTACT,
		QUICK_GLANCES,
		UNLOCK_WEAPON,
		USE_PERK,
		VISIT_STORE,
		PICK_UP_WEAPON,
		NEW_RECORD,
		RETURN_DAILY
	}

	[Serializable]
	public enum MG_DIFFICULTY
	{
		TUTORIAL1,
		TUTORIAL2,
		TUTORIAL3,
		EASY,
		MEDIUM,
		HARD,
		NUM_DIFFICULTIES
	}

	public MG_TYPE goal;
	public MG_CATEGORY category;

	public string name;
	public int target;
	public int restriction;

	/// <summary>
	/// achieved is the result of the latest check. previouslyAchieved is the value as of the last
	/// Save or Load.
	/// </summary>
	private bool achieved;
	private bool previouslyAchieved;

	/// <summary>
	/// progress is the live count against target. previous is the count committed by the last Save
	/// or Load and is the base that cumulative checks add to.
	/// </summary>
	private int progress;
	private int previous;

	private string translatedName;
	/// <summary>
	/// Used by RETURN_DAILY as the baseline streak length, and saved along with the goal.
	/// </summary>
	private int extraData;

	private script_trackables tracker;

	/// <summary>
	/// Clamped at 1 once the target is reached; for example, progress 30 with target 120 gives
	/// 0.25.
	/// </summary>
	public float GetPercentage()
	{
		if (this.progress >= this.target)
			return 1f;

		return (float)this.progress / (float)this.target;
	}

	public float GetPreviousPercentage()
	{
		if (this.previous >= this.target)
			return 1f;
		else
			return (float)this.previous / (float)this.target;
	}

	/// <summary>
	/// Never negative; for example, target 50 with progress 60 gives 0.
	/// </summary>
	public int GetRemaining()
	{
		return Mathf.Max(this.target - this.progress, 0);
	}

	public int GetPreviousRemaining()
	{
		return Mathf.Max(this.target - this.previous, 0);
	}

	public string GetDisplayName()
	{
		// Uppercases the localised, placeholder-filled text from CreateDisplayName.
		return this.CreateDisplayName().ToUpper();
	}

	public void SetAchieved()
	{
		// Progress is forced to target so the percentage reads 1 and remaining reads 0. previous
		// stays as it was until Save.
		this.achieved = true;
		this.progress = this.target;
	}

	public bool GetAchieved()
	{
		return this.achieved;
	}

	public bool GetPreviouslyAchieved()
	{
		return this.previouslyAchieved;
	}

	public void Save(int index)
	{
		// Keys are per slot, so index 3 gives "Goal_3_Progress", "Goal_3_Achieved" and
		// "Goal_3_ExtraData".
		string progressKey = "Goal_" + index + "_Progress";
		string achievedKey = "Goal_" + index + "_Achieved";
		string extraDataKey = "Goal_" + index + "_ExtraData";
		PlayerProfile.SetIntUnsafe(progressKey, this.progress);
		// Committing progress into previous makes the next run's cumulative checks start from the
		// saved total.
		this.previous = this.progress;
		PlayerProfile.SetIntUnsafe(achievedKey, this.achieved ? 1 : 0);
		this.previouslyAchieved = this.achieved;
		PlayerProfile.SetIntUnsafe(extraDataKey, this.extraData);
	}

	public bool Load(int index)
	{
		string progressKey = "Goal_" + index + "_Progress";
		string achievedKey = "Goal_" + index + "_Achieved";
		string extraDataKey = "Goal_" + index + "_ExtraData";
		// Returns false only when all three keys are absent; otherwise each value is read.
		if (!PlayerProfile.HasKey(progressKey) && !PlayerProfile.HasKey(achievedKey) && !PlayerProfile.HasKey(extraDataKey))
			return false;
		this.progress = PlayerProfile.GetIntUnsafe(progressKey);
		this.previous = this.progress;
		this.achieved = (PlayerProfile.GetIntUnsafe(achievedKey) > 0);
		this.previouslyAchieved = this.achieved;
		this.extraData = PlayerProfile.GetIntUnsafe(extraDataKey);
		return true;
	}

	public bool LoadByName()
	{
		// Keys come from name with no separators, so a name "Run5" gives "GoalRun5Progress". This
		// is a different scheme from the index-based keys of Save and Load.
		string progressKey = "Goal" + this.name + "Progress";
		string achievedKey = "Goal" + this.name + "Achieved";
		string extraDataKey = "Goal" + this.name + "ExtraData";
		if (!PlayerProfile.HasKey(progressKey) && !PlayerProfile.HasKey(achievedKey) && !PlayerProfile.HasKey(extraDataKey))
			return false;
		this.progress = PlayerProfile.GetIntUnsafe(progressKey);
		this.previous = this.progress;
		this.achieved = (PlayerProfile.GetIntUnsafe(achievedKey) > 0);
		this.previouslyAchieved = this.achieved;
		this.extraData = PlayerProfile.GetIntUnsafe(extraDataKey);
		return true;
	}

	public void Reset()
	{
		// Clears progress and both flags but leaves extraData untouched.
		this.progress = 0;
		this.previous = 0;
		this.achieved = false;
		this.previouslyAchieved = false;
	}

	public bool Check(script_trackables tracker_script)
	{
		this.tracker = tracker_script;
		// achieved is overwritten with each result rather than latched, so a later failing check
		// clears it.
		this.achieved = this.Check();
		return this.achieved;
	}

	public bool Check()
	{
		// Uses whichever tracker was last stored by Init or Check(tracker). Goal types without a
		// case log a message and return false.
		switch (goal)
		{
			case MG_TYPE.SINGLE_RUN_KILLS:		return CheckSingleRunKills();
			case MG_TYPE.TOTAL_KILLS:			return CheckTotalKills();
			case MG_TYPE.WEAPON_KILLS:			return CheckWeaponKills();
			case MG_TYPE.ONE_SHOT_KILLS:		return CheckOneShot();

			case MG_TYPE.SINGLE_RUN_DISTANCE:	return CheckSingleRunDistance();
			case MG_TYPE.TOTAL_DISTANCE:		return CheckTotalDistance();
			case MG_TYPE.FENCES_JUMPED:			return CheckFencesJumped();
			case MG_TYPE.GRAVES_LOOTED:			return CheckGravesLooted();
			case MG_TYPE.AREA_ENTERED:			return CheckAreaEntered();
			case MG_TYPE.DISTANCE_FAILED:		return CheckDistanceFailed();
			case MG_TYPE.NO_WEAPON_HIGHSCORES:	return CheckNoWeaponScores();
			
			case MG_TYPE.GLANCE_ZOMBIES:		return CheckZombieGlances();
			case MG_TYPE.GLANCE_TREES:			return CheckTreeGlances();
			case MG_TYPE.MID_AIR_CHAINSAW:		return CheckMidAirChainsaws();

			case MG_TYPE.NO_KILL_DISTANCE:		return CheckNoKillDistance();
			case MG_TYPE.THROUGH_AREA:			return CheckThroughArea();
			case MG_TYPE.NO_PICKUPS:			return CheckNoPickups();
			case MG_TYPE.NO_CONTACT:			return CheckNoContact();
			case MG_TYPE.QUICK_GLANCES:			return CheckQuickGlances();
			case MG_TYPE.UNLOCK_WEAPON:			return CheckWeaponUnlocked();
			case MG_TYPE.USE_PERK:				return CheckPerksUsed();
			case MG_TYPE.VISIT_STORE:			return CheckStoreVisited();
			case MG_TYPE.PICK_UP_WEAPON:		return CheckWeaponsPickedUp();
			case MG_TYPE.NEW_RECORD:			return CheckNewRecord();

			case MG_TYPE.RETURN_DAILY:			return CheckReturnDaily();
		}

		Debug.Log("Unsupported goal type");
		return false;
	}

	private bool CheckSingleRunKills()
	{
		// Mirrors the current run. Dying short of the target resets it, so with target 20, dying
		// at 15 kills gives 0.
		this.progress = this.tracker.currentKills;

		if (PlayerInGameAttributes.Instance.isPlayerDead && this.progress < target)
			this.progress = 0;

		return this.progress >= target;
	}

	private bool CheckTotalKills()
	{
		// With previous 40 and 15 kills this run, progress is 55.
		this.progress = this.previous + this.tracker.currentKills;
		return this.progress >= target;
	}

	private bool CheckWeaponKills()
	{
		// restriction is the weapon index whose kills count.
		this.progress = this.previous + this.tracker.GetWeaponTrackableData(this.restriction).GetCurrentKills();
		return this.progress >= target;
	}

	private bool CheckOneShot()
	{
		int thisKills = tracker.currentMultiKill;
		
		// All or nothing: with target 4, a multi-kill of 3 gives 0 and a multi-kill of 5 gives 4.
		this.progress = (thisKills < target) ? 0 : target;
		return this.progress >= target;
	}

	private bool CheckSingleRunDistance()
	{
		this.progress = this.tracker.currentDistance;

		if (PlayerInGameAttributes.Instance.isPlayerDead && this.progress < target)
			this.progress = 0;
		
		return this.progress >= target;
	}

	private bool CheckTotalDistance()
	{
		this.progress = this.previous + this.tracker.currentDistance;
		return this.progress >= target;
	}

	private bool CheckFencesJumped()
	{
		this.progress = this.previous + this.tracker.currentThingsJumped;
		return this.progress >= target;
	}

	private bool CheckGravesLooted()
	{
		this.progress = this.previous + this.tracker.currentGravesPickedUp;
		return this.progress >= target;
	}

	private bool CheckAreaEntered()
	{
		// restriction 1 selects cornfields; any other value selects forests.
		if (this.restriction == 1)
			this.progress = this.previous + this.tracker.currentCornfieldsEntered;
		else
			this.progress = this.previous + this.tracker.currentForestsEntered;
		
		return this.progress >= target;
	}

	private bool CheckDistanceFailed()
	{
		// Counts runs that end before restriction distance, and updates only on death. With
		// restriction 500, target 3 and previous 2, dying at 300 gives 3 and the goal is met.
		// Dying at 600 resets the count to 0.
		if (PlayerInGameAttributes.Instance.isPlayerDead)
		{
			// We haven't hit the target distance, so this run counts
			if (this.tracker.currentDistance < this.restriction)
				this.progress = this.previous + 1;
			else
				this.progress = 0;
		}

		return this.progress >= target;
	}

	private bool CheckNoWeaponScores()
	{
		// Adds one when the run strictly beats bestDistance with zero kills. Repeated checks in
		// the same run still give previous + 1.
		if (this.tracker.currentDistance > this.tracker.bestDistance && this.tracker.currentKills == 0)
			this.progress = this.previous + 1;

		return this.progress >= target;
	}

	private bool CheckZombieGlances()
	{
		this.progress = this.previous + this.tracker.currentZombieGlances;
		return this.progress >= target;
	}

	private bool CheckTreeGlances()
	{
		this.progress = this.previous + this.tracker.currentObjectGlances;
		return this.progress >= target;
	}

	private bool CheckMidAirChainsaws()
	{
		this.progress = this.previous + this.tracker.currentMidAirZombiesSawed;

		return this.progress >= target;
	}

	private bool CheckNoKillDistance()
	{
		// Same single-run pattern as kills, applied to the tracker's longest no-kill stretch.
		this.progress = this.tracker.currentMaxKillDistance;

		if (PlayerInGameAttributes.Instance.isPlayerDead && this.progress < target)
			this.progress = 0;
		
		return this.progress >= target;
	}

	private bool CheckThroughArea()
	{
		// Counts exits rather than entries, with the same restriction rule as CheckAreaEntered.
		if (this.restriction == 1)
			this.progress = this.previous + this.tracker.currentCornfieldsExited;
		else
			this.progress = this.previous + this.tracker.currentForestsExited;
		
		return this.progress >= target;
	}

	private bool CheckNoPickups()
	{
		// With the STARTING_WEAPON perk active, this returns false and leaves progress as it was.
		if (IntoTheDead.Instance.perkManager.IsPerkActive(script_perkManager.PERK.STARTING_WEAPON))
			return false;

		// We didn't pick up any weapons or loot any graves so this run counts
		if (this.tracker.currentWeaponsPickedUp == 0 && this.tracker.currentGravesPickedUp == 0)
			this.progress = Mathf.Min(this.tracker.currentDistance, target);
		// We did pick up a weapon or loot a grave so check our next highscore
		else if (this.tracker.currentDistance < this.target)
			this.progress = 0;

		// Example with target 1000: if nothing is picked up, progress is 800 at distance 800, then
		// drops to 0 on death. If a pickup happens at distance 300, progress becomes 0. Once
		// distance reaches the target after a pickup, progress is left unchanged.
		if (PlayerInGameAttributes.Instance.isPlayerDead && this.progress < target)
			this.progress = 0;

		return this.progress >= target;
	}

	private bool CheckNoContact()
	{
		// Single-run pattern over the longest distance held without a glance.
		this.progress = this.tracker.currentMaxGlanceDistance;

		if (PlayerInGameAttributes.Instance.isPlayerDead && this.progress < target)
			this.progress = 0;
		
		return this.progress >= target;
	}

	private bool CheckQuickGlances()
	{
		// Single-run pattern over the best count of quick zombie glances.
		this.progress = this.tracker.currentMaxQuickZombieGlances;

		if (PlayerInGameAttributes.Instance.isPlayerDead && this.progress < target)
			this.progress = 0;

		return this.progress >= target;
	}

	private bool CheckWeaponUnlocked()
	{
		script_unlockManager unlockManager = IntoTheDead.Instance.unlockManager;
		// The result comes only from the unlock manager, and progress is not changed.
		return unlockManager.IsWeaponUnlocked(this.restriction);
	}

	private bool CheckPerksUsed()
	{
		script_perkManager perkManager = IntoTheDead.Instance.perkManager;

		int numPerksActive = perkManager.NumPerksActive(true);

		// Progress jumps to target only when enough perks are active, and is never lowered here.
		if (numPerksActive >= target)
			this.progress = target;
		
		return numPerksActive >= target;
	}

	private bool CheckStoreVisited()
	{
		// Progress is capped at target for display; the result compares the raw count.
		this.progress = Mathf.Min(this.tracker.StoreVisited, target);
		return (this.tracker.StoreVisited >= target);
	}

	private bool CheckWeaponsPickedUp()
	{
		// Progress is reset on death short of target, while the return value reads the tracker
		// count directly.
		this.progress = this.tracker.currentWeaponsPickedUp;

		if (PlayerInGameAttributes.Instance.isPlayerDead && progress < target)
			this.progress = 0;

		return (this.tracker.currentWeaponsPickedUp >= target);
	}

	private bool CheckNewRecord()
	{
		// A high score in MASSACRE mode does not count.
		if (IntoTheDead.Instance.GetMode() != IntoTheDead.GAME_MODE.MASSACRE && this.tracker.HighScoreSet())
			this.progress = this.previous + 1;

		return this.progress >= target;
	}

	private bool CheckReturnDaily()
	{
		// Have they not played the game in over a day (resulting in the record getting set back to 0)
		if (this.tracker.DaysPlayedConsecutively < this.extraData)
			this.extraData = 0;

		// extraData holds the streak at Init, so progress counts days added since then. For
		// example, a baseline of 4 and a streak of 7 gives 3. If the streak falls to 2, below the
		// baseline, the baseline becomes 0 and progress is 2.
		this.progress = this.tracker.DaysPlayedConsecutively - this.extraData;
		
		return this.progress >= target;
	}

	public bool CanSelectGoal()
	{
		// Only WEAPON_KILLS and ONE_SHOT_KILLS have selection conditions; every other type is
		// always selectable.
		switch (goal)
		{
			case MG_TYPE.WEAPON_KILLS:		return CanSelectWeaponKills();
			case MG_TYPE.ONE_SHOT_KILLS:	return CanSelectOneShot();
		}

		return true;
	}

	private bool CanSelectWeaponKills()
	{
		script_unlockManager unlockManager = IntoTheDead.Instance.unlockManager;
		// A value of -1 means nothing is locked. With next locked 5, restriction 3 is allowed, but
		// restriction 5 or 7 is not.
		int nextLockedWeapon = unlockManager.GetNextLockedWeapon();

		// No more locked weapons, so make sure this goal references an unlocked weapon
		if (nextLockedWeapon == -1 || nextLockedWeapon > this.restriction)
		{
			return true;
		}

		// There are still locked weapons, so block goals returning locked weapons
		return false;
	}

	private bool CanSelectOneShot()
	{
		script_unlockManager unlockManager = IntoTheDead.Instance.unlockManager;

		// Only show this goal if the required weapon is unlocked
		return unlockManager.IsWeaponUnlocked(3);
	}

	public void Init(script_trackables tracker_script)
	{
		this.tracker = tracker_script;

		switch (goal)
		{
			// Only RETURN_DAILY needs setup; other types just keep the tracker.
			case MG_TYPE.RETURN_DAILY:		InitReturnDaily();	break;
		}
	}

	private void InitReturnDaily()
	{
		this.extraData = this.tracker.DaysPlayedConsecutively;
	}

	private string GetWeaponName(int index)
	{
		// Looks up the weapon's data by index and localises its menu title.
		return DataLoader<WeaponData.Data, WeaponData>.Instance.Info[index].MenuData.TitleName.Localize();
	}

	private string GetAreaName(int index, bool singular)
	{
		// restriction 1 gives "MG_AREA_NAME_1", or "MG_AREA_NAME_1_SINGULAR" when singular.
		string areaId = "MG_AREA_NAME_" + index;

		if (singular)
			areaId += "_SINGULAR";

		return areaId.Localize();
	}

	private string CreateDisplayName()
	{
		// For TOTAL_KILLS with target 100, the method tries "MG_TOTAL_KILLS_100" first. It falls
		// back to "MG_TOTAL_KILLS" when Localize returns that key unchanged.
		string desiredGoal = "MG_" + this.goal.ToString();
		string specificGoal = desiredGoal + "_" + this.target.ToString();

		// Try and get the target specific goal
		string localisedName = specificGoal.Localize();
		string displayName;

		// If the targeted goal doesn't return as the default, then a special string definition exists
		if (localisedName != specificGoal)
			displayName = localisedName;
		// Otherwise get the general goal
		else
			displayName = desiredGoal.Localize();

		// Fill out common variables
		displayName = displayName.Replace("{TARGET}", this.target.FormatInterger());
		displayName = displayName.Replace("{RESTRICTION}", this.restriction.FormatInterger());

		if (displayName.Contains("{WEAPON}"))
			displayName = displayName.Replace("{WEAPON}", this.GetWeaponName(this.restriction));

		if (displayName.Contains("{AREA}"))
			displayName = displayName.Replace("{AREA}", this.GetAreaName(this.restriction, this.target == 1));


		return displayName;
	}
}
