/*
 * Tests script_loader. It makes each listed object from its prefab under the listed name, reuses
 * an object the scene already has, skips a name with no prefab, and sets auto-rotation. On Android
 * without the external storage write permission it makes nothing and leaves the orientation alone.
 */
using UnityEngine;
using UnityEngine.Android;
using Xunit;

public class LoaderTests {
	[Fact]
	public void MakesEachNamedObjectOnceAndReusesOnesInTheScene() {
		TestScene.Load();
		IntoTheDead existing = IntoTheDead.Instance;
		GameObject game = Engine.Prefab("GamePrefab");
		game.AddComponent<IntoTheDead>();
		GameObject player = Engine.Prefab("PlayerPrefab");
		player.AddComponent<PlayerInGameAttributes>();

		Object.Instantiate(TestScene.Loader(new[] { "Game", "Hero", "Extra" }, game, player));

		// TestScene.Load already made the game object, so the loader keeps that IntoTheDead
		// instance and does not make a second one.
		Assert.Same(existing, IntoTheDead.Instance);
		Assert.Same(GameObject.Find("Hero"), PlayerInGameAttributes.Instance.gameObject);
		// Extra has no third prefab, so no object is made for it.
		Assert.Null(GameObject.Find("Extra"));
		Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
	}

	[Fact]
	public void MakesNothingWhenAndroidPermissionsAreDenied() {
		TestScene.Load();
		Application.platform = RuntimePlatform.Android;
		Screen.orientation = ScreenOrientation.Unknown;
		GameObject player = Engine.Prefab("PlayerPrefab");
		player.AddComponent<PlayerInGameAttributes>();

		Object.Instantiate(TestScene.Loader(new[] { "Hero" }, player));
		Assert.Null(GameObject.Find("Hero"));
		Assert.Equal(ScreenOrientation.Unknown, Screen.orientation);

		// Granting the permission lets a second loader make Hero. The static list is cleared
		// straight away so the grant does not carry into later tests.
		Permission.granted.Add(Permission.ExternalStorageWrite);
		Object.Instantiate(TestScene.Loader(new[] { "Hero" }, player));
		Permission.granted.Clear();
		Assert.NotNull(GameObject.Find("Hero"));
	}
}
