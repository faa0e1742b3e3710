// The start: plays the engine's part. It builds the game's one scene on the engine stand-in as Unity
// would load it, runs it, and prints one line of result for each job.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SocialPlatforms;

static class Program {
	static void Main() {
		// Set before any object is built, so every Awake and Start already sees a debug build.
		Debug.isDebugBuild = true;

		// The loader, with its fields set before it wakes, makes the singletons from their prefabs.
		GameObject game = Engine.Prefab("Game");
		// The prefab sits outside the scene, so AddComponent sends this IntoTheDead no Awake, and
		// Instance stays unset until a copy is made in the scene.
		game.AddComponent<IntoTheDead>();
		GameObject player = Engine.Prefab("Player");
		player.AddComponent<PlayerInGameAttributes>();
		GameObject tracking = Engine.Prefab("Trackables");
		// Four empty records, as many as script_unlockManager has weapon slots, so
		// GetWeaponTrackableData accepts indexes 0 to 3.
		tracking.AddComponent<script_trackables>().weaponData = Enumerable.Range(0, 4).Select(i => new script_trackables.WeaponTrackableData()).ToArray();
		GameObject loaderPrefab = Engine.Prefab("Loader");
		script_loader loader = loaderPrefab.AddComponent<script_loader>();
		loader.objects = new[] { "Game", "Player", "Trackables" };
		loader.prefabs = new[] { game, player, tracking };
		// Instantiate copies the loader's components shallowly, so the clone shares these two
		// arrays, listed in the same order, and then gets its Awake.
		UnityEngine.Object.Instantiate(loaderPrefab);
		// Find searches only the scene, never prefabs, so this needs a scene object named
		// Trackables to exist by now; otherwise GetComponent is called on null and throws.
		script_trackables tracker = GameObject.Find("Trackables").GetComponent<script_trackables>();
		Console.WriteLine("loader: made " + string.Join(", ", loader.objects.Where(n => GameObject.Find(n) != null)) + "; singleton " + (IntoTheDead.Instance ? "up" : "missing"));

		// Objects made with new GameObject join the scene at once: AddComponent runs their Awake
		// immediately, so the fields set below arrive after Awake but before Start, which waits
		// for the first Engine.Step.
		GameObject cam = new GameObject("CameraMove");
		script_moveAction mover = cam.AddComponent<script_moveAction>();
		// At 20 units a second, each 0.02 s frame moves 0.4, so the 500 frames of the run give z
		// 200 while timeScale stays 1.
		mover.speed = 20;

		GameObject syncables = new GameObject("Syncables");
		script_farmProps props = new GameObject("FarmProps").AddComponent<script_farmProps>();
		props.cameraMove = cam;
		props.UniquePropSpawnDistances = new[] { 50, 150, 400 };
		// Three null slots; the result line reads each slot's name, so every slot must hold an
		// object by then.
		props.propPool = new GameObject[3];
		props.parentForSyncables = syncables;

		script_grassTreadmill grass = new GameObject("Grass").AddComponent<script_grassTreadmill>();
		grass.cameraObj = cam;
		grass.grassEndLoop = 64;
		for(int i = 0; i < 8; i++) {
			GameObject plane = new GameObject("GrassPlane" + i);
			plane.AddComponent<MeshRenderer>();
			plane.transform.parent = grass.transform;
		}

		GameObject flip = new GameObject("Flipbook");
		flip.AddComponent<MeshRenderer>();
		script_flipbookTexture book = flip.AddComponent<script_flipbookTexture>();
		book.picsPerX = 4;
		book.picsPerY = 2;
		book.framesPerFlip = 0.25f;
		book.flipOn = true;

		script_killCounter counter = new GameObject("KillCounter").AddComponent<script_killCounter>();
		counter.tracker = tracker;
		counter.digits = Enumerable.Range(0, 4).Select(i => new GameObject("Digit" + i).AddComponent<MeshRenderer>()).ToArray();
		counter.comma = new GameObject("Comma");
		counter.counterSpeed = 400;

		script_lookAt billboard = new GameObject("Billboard").AddComponent<script_lookAt>();
		billboard.lookAtTarget = cam;
		billboard.transform.position = new Vector3(10, 0, 10);

		GameObject zombie = new GameObject("Zombie");
		zombie.AddComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh { name = "zombie_high" };
		script_meshLOD lod = zombie.AddComponent<script_meshLOD>();
		lod.mesh = new Mesh { name = "zombie_low" };
		lod.distance = 60;
		lod.cameraMove = cam;
		// By the end of the run the camera is near z 200, 50 units short of the zombie.
		zombie.transform.position = new Vector3(0, 0, 250);

		script_gameGUI gui = new GameObject("GameGUI").AddComponent<script_gameGUI>();
		gui.debugUI = new GameObject("DebugUI");

		GameObject panelObject = new GameObject("Panel");
		UIBistateInteractivePanel panel = panelObject.AddComponent<UIBistateInteractivePanel>();
		panelObject.AddComponent<script_inputblocker>().background = new GameObject("Background").AddComponent<UIButton>();

		UIScrollList list = new GameObject("ItemList").AddComponent<UIScrollList>();
		script_loadout loadout = new GameObject("Loadout").AddComponent<script_loadout>();
		loadout.itemList = list.gameObject;

		// The run starts: the restartables are put to their start, then ten seconds of frames.
		Engine.Step(0.02f);
		// Runs after the first frame, so every Init added through AddToRestartList in Awake or
		// Start is already in the list; Instance must be set by now, or this throws.
		IntoTheDead.Instance.restartManager.Restart();
		script_moveAction.gameGoing = true;
		tracker.currentKills = 1234;
		for(int i = 0; i < 500; i++) {
			Engine.Step(0.02f);
		}
		Console.WriteLine("camera: z " + cam.transform.position.z.ToString("0") + " after " + mover.distanceCount.ToString("0") + " travelled");
		Console.WriteLine("farm props: " + string.Join(", ", props.propPool.Select(p => p.name + (p.transform.parent == syncables.transform ? " under Syncables" : "") + " at " + p.transform.position)) + "; z 300 free: " + props.CanSpawnHere(300));
		Console.WriteLine("grass: plane z " + string.Join(" ", Enumerable.Range(0, 8).Select(i => grass.transform.GetChild(i).position.z.ToString("0"))));
		Console.WriteLine("flipbook: offset " + flip.GetComponent<Renderer>().material.mainTextureOffset + ", still flipping: " + book.flipOn);
		Console.WriteLine("kill counter: digits " + string.Join(" ", counter.digits.Select(d => d.enabled ? d.material.mainTextureOffset.y.ToString("0.0") : "off")) + ", comma " + (counter.comma.active ? "shown" : "hidden"));
		Console.WriteLine("look-at: billboard yaw " + billboard.transform.eulerAngles.y.ToString("0.0"));
		Console.WriteLine("mesh LOD: zombie shows " + zombie.GetComponent<SkinnedMeshRenderer>().sharedMesh.name + " with " + zombie.GetComponent<SkinnedMeshRenderer>().quality);
		Console.WriteLine("screen sleep: " + Screen.sleepTimeout + " on " + Application.platform);

		// The stub panels finish their transitions inside BringIn and Dismiss, so the one-shot
		// transition delegates have run when each call returns and the background can be read at
		// once.
		panel.BringIn();
		bool openShows = panelObject.GetComponent<script_inputblocker>().background.gameObject.active;
		panel.Dismiss();
		Console.WriteLine("input blocker: background active while open " + openShows + ", after dismiss " + panelObject.GetComponent<script_inputblocker>().background.gameObject.active);

		list.SetSelectedItem(5);
		list.SetSelectedItem(2);
		// selectedItems is private, so it is read by reflection; if the field is renamed, GetField
		// returns null and GetValue throws.
		int[] slots = (int[])typeof(script_loadout).GetField("selectedItems", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(loadout);
		Console.WriteLine("loadout: slots " + string.Join(" ", slots));

		// Input.down holds P for this one frame only; if a handler sets timeScale to 0, the next
		// Step's deltaTime is 0.02 × 0 = 0, and nothing driven by deltaTime moves.
		Engine.Step(0.02f, KeyCode.P);
		string paused = "P: timeScale " + Time.timeScale + " volume " + AudioListener.volume;
		Engine.Step(0.02f, KeyCode.P);
		Engine.Step(0.02f, KeyCode.Z);
		Engine.Step(0.02f, KeyCode.U);
		Engine.Step(0.02f, KeyCode.Home);
		Console.WriteLine("debug keys: " + paused + ", P again " + Time.timeScale + "; Z debug UI at " + gui.debugUI.transform.position + "; U " + Screen.width + "x" + Screen.height + "; Home grass plane 0 back to z " + grass.transform.GetChild(0).position.z.ToString("0"));
		// Kept last among the scene checks: if this key loads a level, Application.LoadLevel sends
		// OnDestroy and empties the scene, and Find gives null for every object afterwards.
		Engine.Step(0.02f, KeyCode.R);
		Console.WriteLine("debug keys: R loaded " + Application.loadedLevelName + ", scene emptied " + (GameObject.Find("Grass") == null) + ", ads preloading " + AdManager.preloadingAds + ", multitouch " + Input.multiTouchEnabled);

		// The leaderboards, against players seeded in the leaderboard service stand-in.
		Social.localUser.friends = Enumerable.Range(1, 9).Select(i => (IUserProfile)new UserProfile { id = "friend" + i, userName = "Friend " + i }).ToArray();
		// Thirty players at 10000 − 100i: player1 has 9900, player30 has 7000.
		for(int i = 1; i <= 30; i++) {
			Social.Seed("highscores", "player" + i, "Player " + i, 10000 - i * 100);
		}
		// "local" is localUser's id, so Seed adds no second profile and only gives You 8050,
		// between player19's 8100 and player20's 8000.
		Social.Seed("highscores", "local", "You", 8050);
		for(int i = 1; i <= 9; i++) {
			// Friends at 10050 − 300i run from 9750 down to 7350, and none ties with 8050, so the
			// stub ranks You 26th of 40 globally (player1 to 19 and friend1 to 6 above) and 7th of
			// 10 among friends.
			Social.Seed("highscores", "friend" + i, "Friend " + i, 10050 - i * 300);
		}
		script_leaderboard global = new script_leaderboard();
		global.Init("highscores", TimeScope.AllTime, 7);
		global.Populate();
		Console.WriteLine("global leaderboard: rank " + global.GetUserRank() + " of " + global.GetTotalUsers() + ": " + Entries(global, 7));
		script_friendsLeaderboard friends = new script_friendsLeaderboard();
		friends.Init("highscores", TimeScope.AllTime, 5);
		friends.Populate();
		Console.WriteLine("friends leaderboard: rank " + friends.GetUserRank() + " of " + friends.GetTotalUsers() + ": " + Entries(friends, 5));

		// A few goals, checked against a run.
		tracker.currentKills = 120;
		// Distance 2500 over a best of 2000, so HighScoreSet is true for this run.
		tracker.currentDistance = 2500;
		tracker.bestDistance = 2000;
		script_microgoals kills = new script_microgoals { goal = script_microgoals.MG_TYPE.TOTAL_KILLS, target = 1000 };
		script_microgoals weapon = new script_microgoals { goal = script_microgoals.MG_TYPE.WEAPON_KILLS, target = 50, restriction = 3 };
		script_microgoals record = new script_microgoals { goal = script_microgoals.MG_TYPE.NEW_RECORD, target = 1 };
		foreach(script_microgoals goal in new[] { kills, weapon, record }) {
			goal.Init(tracker);
			goal.Check(tracker);
			Console.WriteLine("goal: " + goal.GetDisplayName() + ": " + (goal.GetPercentage() * 100).ToString("0") + "%, achieved " + goal.GetAchieved() + ", selectable " + goal.CanSelectGoal());
		}
		// PlayerPrefs lives in memory here, so the saved goal survives only within this process,
		// where Load on a fresh goal reads it back.
		kills.Save(0);
		script_microgoals loaded = new script_microgoals { goal = script_microgoals.MG_TYPE.TOTAL_KILLS, target = 1000 };
		Console.WriteLine("goal saved and loaded: " + loaded.Load(0) + ", " + loaded.GetRemaining() + " kills to go");
	}

	static string Entries(script_leaderboard board, int lines) {
		// GetEntry is asked for each line from 0 to lines − 1; entries with rank −1 are dropped,
		// and "(not filled)" is added when IsFilled is false.
		return string.Join(", ", Enumerable.Range(0, lines).Select(board.GetEntry).Where(e => e.rank != -1).Select(e => e.rank + " " + e.name + " " + e.scoreDisplay)) + (board.IsFilled() ? "" : " (not filled)");
	}
}
