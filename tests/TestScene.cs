/*
 * Builds each test's scene. Load resets the static platform, processor, time-scale and run
 * settings, makes Game, Player and Trackables prefabs, and instantiates a loader for them, then
 * returns the tracker that loader made. Loader builds a loader for any names and prefabs, and
 * Private reads a non-public instance field by reflection.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestScene {
	/// <summary>Empties the scene and loads the game's singletons through the loader, as the game's scene does.</summary>
	public static script_trackables Load(int processors = 2) {
		Application.LoadLevel("test");
		Application.platform = RuntimePlatform.LinuxPlayer;
		// The default of two processors keeps the full-detail paths; the tests pass 1 to get
		// slow-device behaviour.
		SystemInfo.processorCount = processors;
		Time.timeScale = 1;
		script_moveAction.gameGoing = false;
		GameObject game = Engine.Prefab("Game");
		game.AddComponent<IntoTheDead>();
		GameObject player = Engine.Prefab("Player");
		player.AddComponent<PlayerInGameAttributes>();
		GameObject tracking = Engine.Prefab("Trackables");
		// Gives two weapon records, so tracker lookups for weapon 0 or 1 find data.
		tracking.AddComponent<script_trackables>().weaponData = new[] { new script_trackables.WeaponTrackableData(), new script_trackables.WeaponTrackableData() };
		Object.Instantiate(Loader(new[] { "Game", "Player", "Trackables" }, game, player, tracking));
		return GameObject.Find("Trackables").GetComponent<script_trackables>();
	}

	public static GameObject Loader(string[] objects, params GameObject[] prefabs) {
		GameObject loader = Engine.Prefab("Loader");
		script_loader script = loader.AddComponent<script_loader>();
		script.objects = objects;
		script.prefabs = prefabs;
		return loader;
	}

	public static T Private<T>(object script, string field) {
		// A wrong field name makes GetField return null, so this call throws instead of returning
		// a default.
		return (T)script.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(script);
	}
}
