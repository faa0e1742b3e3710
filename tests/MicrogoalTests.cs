/*
 * Drives script_microgoals through Check, Save, Load, Reset, and its display and selection
 * methods, using the tracker from TestScene.Load. Goal builds a goal from a type, target and
 * restriction, and Progress reads the private progress field. Check reads the tracker's counters
 * and PlayerInGameAttributes.Instance.isPlayerDead, so tests set the death flag before checking.
 * PlayAgain reloads the scene with a chosen last day played, which moves the daily streak.
 */
using System;
using UnityEngine;
using Xunit;
using MG = script_microgoals.MG_TYPE;

public class MicrogoalTests {
	/// <summary>
	/// Weapon and area goals use restriction to pick which weapon or area counts, and
	/// DISTANCE_FAILED uses it as the distance limit.
	/// </summary>
	static script_microgoals Goal(MG type, int target, int restriction = 0) {
		return new script_microgoals { goal = type, target = target, restriction = restriction };
	}

	static int Progress(script_microgoals goal) {
		return TestScene.Private<int>(goal, "progress");
	}

	[Fact]
	public void SingleRunGoalsCountThisRunAndResetOnADeathShortOfTheTarget() {
		script_trackables t = TestScene.Load();
		// Pairs each single-run goal type with the tracker counter it reads, so one loop covers
		// all six types.
		var counters = new (MG type, Action<int> set)[] {
			(MG.SINGLE_RUN_KILLS, n => t.currentKills = n),
			(MG.SINGLE_RUN_DISTANCE, n => t.currentDistance = n),
			(MG.NO_KILL_DISTANCE, n => t.currentMaxKillDistance = n),
			(MG.NO_CONTACT, n => t.currentMaxGlanceDistance = n),
			(MG.QUICK_GLANCES, n => t.currentMaxQuickZombieGlances = n),
			(MG.PICK_UP_WEAPON, n => t.currentWeaponsPickedUp = n),
		};
		foreach(var counter in counters) {
			script_microgoals goal = Goal(counter.type, 10);
			// While the player is alive, a count of 7 against a target of 10 shows as progress
			// without completing the goal.
			PlayerInGameAttributes.Instance.isPlayerDead = false;
			counter.set(7);
			Assert.False(goal.Check(t));
			Assert.Equal(7, Progress(goal));
			// Once the player dies short of the target, progress drops to 0. A later count of 12
			// passes the target and completes the goal.
			PlayerInGameAttributes.Instance.isPlayerDead = true;
			Assert.False(goal.Check(t));
			Assert.Equal(0, Progress(goal));
			counter.set(12);
			Assert.True(goal.Check(t));
			Assert.Equal(12, Progress(goal));
			// Zeroes the counter so the next goal type starts from a clean tracker.
			counter.set(0);
		}
	}

	[Fact]
	public void CumulativeGoalsAddThisRunToThePreviousProgress() {
		script_trackables t = TestScene.Load();
		// The player stays dead for the whole test, so each check sees a finished run.
		PlayerInGameAttributes.Instance.isPlayerDead = true;
		var counters = new (MG type, int restriction, Action<int> set)[] {
			(MG.TOTAL_KILLS, 0, n => t.currentKills = n),
			(MG.TOTAL_DISTANCE, 0, n => t.currentDistance = n),
			(MG.FENCES_JUMPED, 0, n => t.currentThingsJumped = n),
			(MG.GRAVES_LOOTED, 0, n => t.currentGravesPickedUp = n),
			(MG.GLANCE_ZOMBIES, 0, n => t.currentZombieGlances = n),
			(MG.GLANCE_TREES, 0, n => t.currentObjectGlances = n),
			(MG.MID_AIR_CHAINSAW, 0, n => t.currentMidAirZombiesSawed = n),
			(MG.WEAPON_KILLS, 1, n => t.GetWeaponTrackableData(1).currentKills = n),
			(MG.AREA_ENTERED, 1, n => t.currentCornfieldsEntered = n),
			(MG.AREA_ENTERED, 2, n => t.currentForestsEntered = n),
			(MG.THROUGH_AREA, 1, n => t.currentCornfieldsExited = n),
			(MG.THROUGH_AREA, 2, n => t.currentForestsExited = n),
		};
		foreach(var counter in counters) {
			script_microgoals goal = Goal(counter.type, 120, counter.restriction);
			// 30 of 120 gives a percentage of 0.25 with 90 remaining.
			counter.set(30);
			Assert.False(goal.Check(t));
			Assert.Equal(0.25f, goal.GetPercentage());
			Assert.Equal(90, goal.GetRemaining());
			// Saves the 30 from this check, so a next run of 50 gives 30 + 50 = 80.
			goal.Save(100);
			counter.set(50);
			Assert.False(goal.Check(t));
			Assert.Equal(80, Progress(goal));
			// 30 + 100 = 130 passes 120, so the percentage caps at 1 and remaining at 0.
			counter.set(100);
			Assert.True(goal.Check(t));
			Assert.Equal(1f, goal.GetPercentage());
			Assert.Equal(0, goal.GetRemaining());
			counter.set(0);
		}
		// A goal with a target of 0 counts as fully done.
		Assert.Equal(1f, Goal(MG.TOTAL_KILLS, 0).GetPercentage());
	}

	[Fact]
	public void RunOutcomeGoalsFollowTheirOwnRules() {
		script_trackables t = TestScene.Load();
		PlayerInGameAttributes.Instance.isPlayerDead = true;
		script_microgoals oneShot = Goal(MG.ONE_SHOT_KILLS, 3);
		// A multi-kill of 2 leaves a 3-kill goal at 0. A multi-kill of 4 completes it, with
		// progress held at the target of 3.
		t.currentMultiKill = 2;
		Assert.False(oneShot.Check(t));
		Assert.Equal(0, Progress(oneShot));
		t.currentMultiKill = 4;
		Assert.True(oneShot.Check(t));
		Assert.Equal(3, Progress(oneShot));

		// A death at 300, before the 500 limit, counts once. After saving that 1 to key 101, the
		// same death checked again reaches 2 of 2.
		script_microgoals failed = Goal(MG.DISTANCE_FAILED, 2, 500);
		t.currentDistance = 300;
		Assert.False(failed.Check(t));
		failed.Save(101);
		Assert.True(failed.Check(t));
		// A death at 700, past the limit, returns progress to 0.
		t.currentDistance = 700;
		Assert.False(failed.Check(t));
		Assert.Equal(0, Progress(failed));

		// With the best distance at 500 and the run at 700, both record goals complete. A single
		// kill then fails the no-weapon goal, and massacre mode fails the new-record goal.
		t.bestDistance = 500;
		Assert.True(Goal(MG.NO_WEAPON_HIGHSCORES, 1).Check(t));
		Assert.True(Goal(MG.NEW_RECORD, 1).Check(t));
		t.currentKills = 1;
		Assert.False(Goal(MG.NO_WEAPON_HIGHSCORES, 1).Check(t));
		IntoTheDead.Instance.mode = IntoTheDead.GAME_MODE.MASSACRE;
		Assert.False(Goal(MG.NEW_RECORD, 1).Check(t));

		PlayerInGameAttributes.Instance.isPlayerDead = false;
		script_perkManager perks = IntoTheDead.Instance.perkManager;
		// Two active perks meet USE_PERK 2 but not 3. NO_PICKUPS 600 fails while the first perk is
		// active and passes once it is off. The 800 goal fails with a weapon picked up and the run
		// at 700.
		perks.perksActive = new[] { true, false, true };
		Assert.False(Goal(MG.NO_PICKUPS, 600).Check(t));
		Assert.True(Goal(MG.USE_PERK, 2).Check(t));
		Assert.False(Goal(MG.USE_PERK, 3).Check(t));
		perks.perksActive[0] = false;
		Assert.True(Goal(MG.NO_PICKUPS, 600).Check(t));
		t.currentWeaponsPickedUp = 1;
		Assert.False(Goal(MG.NO_PICKUPS, 800).Check(t));

		// Progress stops at the target of 3, even though the store was visited 5 times.
		t.StoreVisited = 5;
		script_microgoals store = Goal(MG.VISIT_STORE, 3);
		Assert.True(store.Check(t));
		Assert.Equal(3, Progress(store));

		// With restriction 2, the goal completes once weapon 2 is unlocked.
		script_microgoals unlock = Goal(MG.UNLOCK_WEAPON, 1, 2);
		Assert.False(unlock.Check(t));
		IntoTheDead.Instance.unlockManager.weaponsUnlocked[2] = true;
		Assert.True(unlock.Check(t));
	}

	[Fact]
	public void SavedGoalsLoadBackAndResetKeepsTheExtraData() {
		script_trackables t = TestScene.Load();
		t.DaysPlayedConsecutively = 3;
		script_microgoals goal = Goal(MG.RETURN_DAILY, 3);
		// Init records the streak of 3 as a baseline, so a streak of 6 counts 3 toward the target.
		goal.Init(t);
		t.DaysPlayedConsecutively = 6;
		Assert.True(goal.Check(t));
		goal.Save(7);

		script_microgoals loaded = Goal(MG.RETURN_DAILY, 3);
		// Load(7) finds what Save(7) wrote and restores both achieved flags, with nothing
		// remaining.
		Assert.True(loaded.Load(7));
		Assert.True(loaded.GetAchieved() && loaded.GetPreviouslyAchieved());
		Assert.Equal(0, loaded.GetPreviousRemaining());
		// The baseline of 3 survived the load, so a streak of 5 gives 2 and Check reports the goal
		// as not achieved.
		t.DaysPlayedConsecutively = 5;
		Assert.False(loaded.Check(t));
		Assert.Equal(2, Progress(loaded));
		// Reset clears the achievement and the saved progress but keeps the baseline, which is why
		// the next Check gives 2 again.
		loaded.Reset();
		Assert.Equal(3, loaded.GetPreviousRemaining());
		Assert.False(loaded.GetAchieved());
		loaded.Check(t);
		Assert.Equal(2, Progress(loaded));

		// Loading a key that was never saved returns false.
		Assert.False(Goal(MG.TOTAL_KILLS, 1).Load(99));
		script_microgoals named = new script_microgoals { name = "Daily", target = 10 };
		Assert.False(named.LoadByName());
		// LoadByName reads GoalDailyProgress for the goal named Daily, and 4 of 10 leaves 6.
		PlayerProfile.SetIntUnsafe("GoalDailyProgress", 4);
		Assert.True(named.LoadByName());
		Assert.Equal(6, named.GetPreviousRemaining());
	}

	[Fact]
	public void DisplayNamesFillTheStringTablesText() {
		TestScene.Load();
		// Targets print with thousands separators in upper case, and the restriction fills in the
		// distance, weapon or area name.
		Assert.Equal("KILL 1,000 ZOMBIES", Goal(MG.TOTAL_KILLS, 1000).GetDisplayName());
		Assert.Equal("DIE BEFORE 2,500M 3 TIMES", Goal(MG.DISTANCE_FAILED, 3, 2500).GetDisplayName());
		Assert.Equal("KILL 50 ZOMBIES WITH THE SHOTGUN", Goal(MG.WEAPON_KILLS, 50, 1).GetDisplayName());
		Assert.Equal("ENTER 1 CORNFIELD", Goal(MG.AREA_ENTERED, 1, 1).GetDisplayName());
		Assert.Equal("RUN THROUGH 3 FORESTS", Goal(MG.THROUGH_AREA, 3, 2).GetDisplayName());
		// A target of 1 uses the singular text and 2 the plural.
		Assert.Equal("SET A NEW RECORD", Goal(MG.NEW_RECORD, 1).GetDisplayName());
		Assert.Equal("SET 2 NEW RECORDS", Goal(MG.NEW_RECORD, 2).GetDisplayName());
		// An area number with no name in the table shows the key MG_AREA_NAME_7 in its place.
		Assert.Equal("ENTER 2 MG_AREA_NAME_7", Goal(MG.AREA_ENTERED, 2, 7).GetDisplayName());
	}

	[Fact]
	public void GoalsOnLockedWeaponsCannotBeChosen() {
		TestScene.Load();
		// With weapons 2 and 3 locked, the kill goal for weapon 2 and ONE_SHOT_KILLS cannot be
		// chosen. Unlocking all weapons allows both.
		IntoTheDead.Instance.unlockManager.weaponsUnlocked = new[] { true, true, false, false };
		Assert.True(Goal(MG.WEAPON_KILLS, 50, 1).CanSelectGoal());
		Assert.False(Goal(MG.WEAPON_KILLS, 50, 2).CanSelectGoal());
		Assert.False(Goal(MG.ONE_SHOT_KILLS, 3).CanSelectGoal());
		Assert.True(Goal(MG.TOTAL_KILLS, 3).CanSelectGoal());
		IntoTheDead.Instance.unlockManager.weaponsUnlocked = new[] { true, true, true, true };
		Assert.True(Goal(MG.WEAPON_KILLS, 50, 3).CanSelectGoal());
		Assert.True(Goal(MG.ONE_SHOT_KILLS, 3).CanSelectGoal());
	}

	/// <summary>Starts a new scene whose tracker last saw the game played on lastPlayed.</summary>
	static script_trackables PlayAgain(int lastPlayed) {
		// Writes the last day before the load, so the new tracker's first frame compares it with
		// today and updates the streak.
		PlayerProfile.SetIntUnsafe("LastDayPlayed", lastPlayed);
		script_trackables t = TestScene.Load();
		Engine.Step(0);
		return t;
	}

	[Fact]
	public void ReturnDailyCountsDaysSinceInitAndDropsItsBaselineWhenTheStreakBreaks() {
		script_trackables t = TestScene.Load();
		// A zero-length step runs the tracker's first frame, which writes today's number into
		// LastDayPlayed.
		Engine.Step(0);
		int today = PlayerProfile.GetIntUnsafe("LastDayPlayed");
		t.DaysPlayedConsecutively = 4;
		script_microgoals goal = Goal(MG.RETURN_DAILY, 2);
		goal.Init(t);
		// Two plays with yesterday as the last day each add one day, and a play on the same day
		// adds none, taking the streak from 4 to 6, which meets the target of 2.
		PlayAgain(today - 1);
		t = PlayAgain(today - 1);
		t = PlayAgain(today);
		Assert.Equal(6, t.DaysPlayedConsecutively);
		Assert.True(goal.Check(t));

		// A two-day gap resets the streak to 0 and drops the goal's baseline of 4, so one more day
		// gives progress 1, counted from zero.
		t = PlayAgain(today - 2);
		Assert.Equal(0, t.DaysPlayedConsecutively);
		Assert.False(goal.Check(t));
		t = PlayAgain(today - 1);
		goal.Check(t);
		Assert.Equal(1, Progress(goal));
	}
}
