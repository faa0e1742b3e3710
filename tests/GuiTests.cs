/*
 * Tests the debug keys of script_gameGUI, its screen-sleep setting, the input blocker on a bistate
 * panel, and loadout item selection. Each test rebuilds the scene with TestScene.Load, then drives
 * frames through Engine.Step, which can also press a key. The debug tests depend on
 * Debug.isDebugBuild and script_moveAction.gameGoing, which are static, so each test sets them
 * before stepping.
 */
using UnityEngine;
using Xunit;

public class GuiTests {
	/// <summary>
	/// The GUI is named GameGUI so that a later GameObject.Find can detect whether a reload removed
	/// it. It gets a debugUI object because the Z key test reads that object's position.
	/// </summary>
	static script_gameGUI Gui() {
		script_gameGUI gui = new GameObject("GameGUI").AddComponent<script_gameGUI>();
		gui.debugUI = new GameObject("DebugUI");
		return gui;
	}

	[Fact]
	public void DebugKeysPauseMoveResizeRestartAndReload() {
		TestScene.Load();
		Debug.isDebugBuild = true;
		script_moveAction.gameGoing = true;
		script_gameGUI gui = Gui();
		GameObject flip = new GameObject("Flipbook");
		flip.AddComponent<MeshRenderer>();
		script_flipbookTexture book = flip.AddComponent<script_flipbookTexture>();
		// Runs one frame with no key, so the components have started before the first toggle.
		Engine.Step(0.1f);

		// P toggles pause. The first press sets time scale and audio volume to 0 and raises
		// gamePaused; the second press restores both to 1 and clears the flag.
		Engine.Step(0.1f, KeyCode.P);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, AudioListener.volume);
		Assert.True(script_gameGUI.gamePaused);
		Engine.Step(0.1f, KeyCode.P);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, AudioListener.volume);
		Assert.False(script_gameGUI.gamePaused);

		// Z moves debugUI between y 0 and y 1 on successive presses.
		Engine.Step(0.1f, KeyCode.Z);
		Assert.Equal(0, gui.debugUI.transform.position.y);
		Engine.Step(0.1f, KeyCode.Z);
		Assert.Equal(1, gui.debugUI.transform.position.y);

		// U switches resolution. The first press gives a windowed 1024 by 768, and the second
		// gives 960 by 640.
		Engine.Step(0.1f, KeyCode.U);
		Assert.Equal(new[] { 1024, 768 }, new[] { Screen.width, Screen.height });
		Assert.False(Screen.fullScreen);
		Engine.Step(0.1f, KeyCode.U);
		Assert.Equal(new[] { 960, 640 }, new[] { Screen.width, Screen.height });

		book.flipOn = true;
		// Home turns off the flipbook's flipOn flag.
		Engine.Step(0.1f, KeyCode.Home);
		Assert.False(book.flipOn);

		// Pauses again so the test can check that R undoes the pause, the ad flags and the
		// multitouch setting as part of reloading deadrush_dynamic.
		Engine.Step(0.1f, KeyCode.P);
		Input.multiTouchEnabled = false;
		AdManager.preloadingAds = AdManager.bannerAdsShown = true;
		Engine.Step(0.1f, KeyCode.R);
		Assert.Equal(1, Time.timeScale);
		Assert.False(script_gameGUI.gamePaused);
		Assert.False(AdManager.preloadingAds);
		Assert.False(AdManager.bannerAdsShown);
		Assert.True(Input.multiTouchEnabled);
		Assert.Equal("deadrush_dynamic", Application.loadedLevelName);
		Assert.Null(GameObject.Find("GameGUI"));
	}

	[Fact]
	public void DebugKeysDoNothingOutsideADebugBuildOrARun() {
		TestScene.Load();
		Gui();
		Engine.Step(0.1f);
		// Tries each blocking condition in turn: first a non-debug build during a run, then a
		// debug build with no run going. In neither case does P change the time scale or R remove
		// the GUI.
		foreach(bool debugBuild in new[] { false, true }) {
			Debug.isDebugBuild = debugBuild;
			script_moveAction.gameGoing = !debugBuild;
			Engine.Step(0.1f, KeyCode.P);
			Engine.Step(0.1f, KeyCode.R);
			Assert.Equal(1, Time.timeScale);
			Assert.NotNull(GameObject.Find("GameGUI"));
		}
	}

	[Fact]
	public void ScreenNeverSleepsDuringPlayOnPhonesOnly() {
		foreach(RuntimePlatform platform in new[] { RuntimePlatform.IPhonePlayer, RuntimePlatform.LinuxPlayer }) {
			TestScene.Load();
			Application.platform = platform;
			// Starts the timeout at 30 so the test can see whether the GUI changed it.
			Screen.sleepTimeout = 30;
			Gui();
			Engine.Step(0.1f);
			Assert.Equal(platform == RuntimePlatform.IPhonePlayer ? SleepTimeout.NeverSleep : 30, Screen.sleepTimeout);
			// Loading the menu scene sets the iPhone timeout to the system setting and leaves the
			// Linux timeout at 30.
			Application.LoadLevel("menu");
			Assert.Equal(platform == RuntimePlatform.IPhonePlayer ? SleepTimeout.SystemSetting : 30, Screen.sleepTimeout);
		}
	}

	[Fact]
	public void InputBlockerFollowsThePanelOnEveryTransition() {
		TestScene.Load();
		GameObject panelObject = new GameObject("Panel");
		UIBistateInteractivePanel panel = panelObject.AddComponent<UIBistateInteractivePanel>();
		UIButton background = new GameObject("Background").AddComponent<UIButton>();
		panelObject.AddComponent<script_inputblocker>().background = background;
		Engine.Step(0.1f);
		// After the first frame, the blocker's background is inactive while the panel is closed.
		Assert.False(background.gameObject.active);

		// Opens, closes and reopens the panel, so the test checks that every transition, not only
		// the first, copies the panel state onto the background.
		foreach(bool open in new[] { true, false, true }) {
			if(open) {
				panel.BringIn();
			} else {
				panel.Dismiss();
			}
			Assert.Equal(open, background.gameObject.active);
		}
	}

	[Fact]
	public void SelectingItemsFillsTheLowestOpenLoadoutSlot() {
		TestScene.Load();
		UIScrollList list = new GameObject("ItemList").AddComponent<UIScrollList>();
		script_loadout loadout = new GameObject("Loadout").AddComponent<script_loadout>();
		loadout.itemList = list.gameObject;
		new GameObject("EmptyLoadout").AddComponent<script_loadout>();
		Engine.Step(0.1f);

		// Four items are picked, but selectedItems ends with length three: the first three picks,
		// 4, 7 and 1, fill it and 9 is left out.
		foreach(int item in new[] { 4, 7, 1, 9 }) {
			list.SetSelectedItem(item);
		}
		Assert.Equal(new[] { 4, 7, 1 }, TestScene.Private<int[]>(loadout, "selectedItems"));
	}
}
