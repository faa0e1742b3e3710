/*
 * Tests scene scripts driven by the camera or by time: farm props and grass planes placed ahead of
 * the camera, a flipbook texture, a kill counter, a billboard turning to its target, and a mesh
 * detail swap. FarmProps and Grass build their objects with fixed spawn distances or plane counts.
 * TestScene.Load with one processor exercises the slow-device paths. Every script acts during
 * Engine.Step frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests {
	static script_farmProps FarmProps(GameObject cam, GameObject syncables) {
		script_farmProps props = new GameObject("FarmProps").AddComponent<script_farmProps>();
		props.cameraMove = cam;
		// Gives two spawn distances for a pool of three props, and the test expects the third prop
		// never to be placed.
		props.UniquePropSpawnDistances = new[] { 10, 100 };
		props.propPool = new GameObject[3];
		props.parentForSyncables = syncables;
		return props;
	}

	[Fact]
	public void FarmPropsMoveAheadOfTheCameraAsEachDistanceIsPassed() {
		TestScene.Load();
		GameObject cam = new GameObject("CameraMove");
		cam.AddComponent<script_moveAction>().speed = 10;
		GameObject syncables = new GameObject("Syncables");
		script_farmProps props = FarmProps(cam, syncables);
		Engine.Step(0.1f);
		// The first frame fills the pool with copies of three named props, in this order, each
		// parented to the syncables object.
		Assert.Equal(new[] { "pickup_truck(Clone)", "tractor(Clone)", "windmill(Clone)" }, props.propPool.Select(p => p.name));
		Assert.All(props.propPool, p => Assert.Same(syncables.transform, p.transform.parent));

		script_moveAction.gameGoing = true;
		for(int prop = 0; prop < 2; prop++) {
			// Steps until the camera passes the prop's spawn distance and the prop leaves z 0.
			while(props.propPool[prop].transform.position.z == 0) {
				Engine.Step(0.1f);
			}
			Vector3 p = props.propPool[prop].transform.position;
			// A placed prop lands between 480 and 520 ahead of the camera and within 10 of the
			// centre line. CanSpawnHere refuses a point 5 past it but allows a point 10 past it.
			Assert.InRange(p.z - cam.transform.position.z, 480, 520);
			Assert.InRange(p.x, -10, 10);
			Assert.False(props.CanSpawnHere(p.z + 5));
			Assert.True(props.CanSpawnHere(p.z + 10));
		}
		for(int i = 0; i < 50; i++) {
			Engine.Step(0.1f);
		}
		// Fifty more frames still leave the third prop unplaced.
		Assert.Equal(0, props.propPool[2].transform.position.z);
	}

	[Fact]
	public void FarmPropsStayUnloadedOnASlowDevice() {
		// With one processor, the pool is never filled and CanSpawnHere accepts any point.
		TestScene.Load(processors: 1);
		GameObject cam = new GameObject("CameraMove");
		cam.AddComponent<script_moveAction>();
		script_farmProps props = FarmProps(cam, new GameObject("Syncables"));
		script_moveAction.gameGoing = true;
		for(int i = 0; i < 50; i++) {
			Engine.Step(0.1f);
		}
		Assert.All(props.propPool, Assert.Null);
		Assert.True(props.CanSpawnHere(0));
	}

	static script_grassTreadmill Grass(GameObject cam, int planes) {
		script_grassTreadmill grass = new GameObject("Grass").AddComponent<script_grassTreadmill>();
		grass.cameraObj = cam;
		// The loop runs from 0 to 64, so four planes sit 16 apart and eight planes sit 8 apart.
		grass.grassStartLoop = 0;
		grass.grassEndLoop = 64;
		for(int i = 0; i < planes; i++) {
			GameObject plane = new GameObject("Plane");
			plane.AddComponent<MeshRenderer>();
			plane.transform.parent = grass.transform;
			GameObject tuft = new GameObject("Tuft");
			tuft.AddComponent<MeshRenderer>();
			tuft.transform.parent = plane.transform;
		}
		return grass;
	}

	static float[] PlaneZ(script_grassTreadmill grass, int planes) {
		return Enumerable.Range(0, planes).Select(i => grass.transform.GetChild(i).position.z).ToArray();
	}

	[Fact]
	public void GrassPlanesAreLaidOnRestartAndJumpAheadOfTheCamera() {
		TestScene.Load();
		GameObject cam = new GameObject("Camera");
		script_grassTreadmill grass = Grass(cam, 4);
		Engine.Step(0.1f);
		IntoTheDead.Instance.restartManager.Restart();
		// Restart lays the planes end to end from the loop start at 0.
		Assert.Equal(new float[] { 0, 16, 32, 48 }, PlaneZ(grass, 4));

		// With the camera past the first plane's start, that plane moves to the loop end at 64 and
		// shifts to within 1.35 of the camera's x.
		cam.transform.position = new Vector3(3, 0, 1);
		Engine.Step(0.1f);
		Engine.Step(0.1f);
		Assert.Equal(new float[] { 64, 16, 32, 48 }, PlaneZ(grass, 4));
		Assert.InRange(grass.transform.GetChild(0).position.x, 3 - 1.35f, 3 + 1.35f);
	}

	[Fact]
	public void SlowDevicesUseEightGrassPlanesAndDisableTheRest() {
		TestScene.Load(processors: 1);
		script_grassTreadmill grass = Grass(new GameObject("Camera"), 10);
		Engine.Step(0.1f);
		IntoTheDead.Instance.restartManager.Restart();
		// Slow devices spread eight planes over the same 64 units, 8 apart, and turn off both the
		// objects and the renderers of planes 8 and 9 and their tufts.
		Assert.Equal(new float[] { 0, 8, 16, 24, 32, 40, 48, 56 }, PlaneZ(grass, 8));
		for(int i = 0; i < 10; i++) {
			Transform plane = grass.transform.GetChild(i);
			Assert.Equal(i < 8, plane.gameObject.active && plane.GetChild(0).gameObject.active);
			Assert.Equal(i < 8, plane.GetComponent<Renderer>().enabled && plane.GetChild(0).GetComponent<Renderer>().enabled);
		}
	}

	[Fact]
	public void FlipbookStepsThroughTheSheetOnceAndARestartTurnsItBackOn() {
		TestScene.Load();
		GameObject flip = new GameObject("Flipbook");
		Material material = flip.AddComponent<MeshRenderer>().material;
		script_flipbookTexture book = flip.AddComponent<script_flipbookTexture>();
		// On a 2 by 2 sheet with one frame per flip, each one-second step moves x between 0 and
		// 0.5 and lowers y by 0.5 per row. After the fourth cell the offset holds at the last
		// cell.
		book.picsPerX = 2;
		book.picsPerY = 2;
		book.framesPerFlip = 1;
		book.flipOn = true;
		Engine.Step(0.5f);
		Vector2[] seen = Enumerable.Range(0, 5).Select(i => { Engine.Step(1); return material.mainTextureOffset; }).ToArray();
		Assert.Equal(new[] { 0, 0.5f, 0, 0.5f, 0.5f }, seen.Select(v => v.x));
		Assert.Equal(new[] { 0, 0, -0.5f, -0.5f, -0.5f }, seen.Select(v => v.y));
		// Without flipLoop, the flipbook turns flipOn off once it has shown the sheet.
		Assert.False(book.flipOn);

		// Restart turns the flipbook back on, and with flipLoop set flipOn stays on.
		IntoTheDead.Instance.restartManager.Restart();
		Assert.True(book.flipOn);
		book.flipLoop = true;
		Engine.Step(0.5f);
		Engine.Step(1);
		Assert.True(book.flipOn);
	}

	[Fact]
	public void KillCounterClimbsTowardTheKillsWithoutPassingThem() {
		script_trackables tracker = TestScene.Load();
		script_killCounter counter = new GameObject("KillCounter").AddComponent<script_killCounter>();
		counter.tracker = tracker;
		// Holds four digit renderers, lowest digit first. Each offset y is 0.9 minus 0.1 times the
		// digit shown.
		counter.digits = Enumerable.Range(0, 4).Select(i => new GameObject("Digit").AddComponent<MeshRenderer>()).ToArray();
		counter.counterSpeed = 100;
		tracker.currentKills = 50;
		// With nothing counted yet, only the lowest digit is visible.
		Engine.Step(0);
		Assert.True(counter.digits[0].enabled);
		Assert.False(counter.digits[1].enabled);

		// At 100 a second, 0.2 s shows 20, so the digit 0 gives 0.9 and the digit 2 gives 0.7, and
		// the third digit stays hidden.
		Engine.Step(0.2f);
		Assert.Equal(new[] { 0.9f, 0.7f }, counter.digits.Take(2).Select(d => d.material.mainTextureOffset.y), new Tolerance());
		Assert.False(counter.digits[2].enabled);
		// A full second would reach 120, but the count stops at the 50 kills, giving 0.4 for the
		// 5.
		Engine.Step(1);
		Assert.Equal(new[] { 0.9f, 0.4f }, counter.digits.Take(2).Select(d => d.material.mainTextureOffset.y), new Tolerance());

		counter.comma = new GameObject("Comma");
		tracker.currentKills = 1234;
		// After 9 s the count is 50 + 900 = 950, still three digits, so the comma stays off. After
		// 18 s the count stops at 1234 and the comma shows.
		Engine.Step(9);
		Assert.False(counter.comma.active);
		Engine.Step(9);
		Assert.True(counter.comma.active);
		Assert.All(counter.digits, d => Assert.True(d.enabled));
		// Reading 1234 from the lowest digit, 4, 3, 2 and 1 give 0.5, 0.6, 0.7 and 0.8.
		Assert.Equal(new[] { 0.5f, 0.6f, 0.7f, 0.8f }, counter.digits.Select(d => d.material.mainTextureOffset.y), new Tolerance());
	}

	class Tolerance : System.Collections.Generic.IEqualityComparer<float> {
		/// <summary>
		/// Treats floats within 0.0001 as equal, so offsets such as 0.7 match despite rounding.
		/// </summary>
		public bool Equals(float a, float b) { return System.Math.Abs(a - b) < 0.0001f; }
		/// <summary>
		/// Returns a constant so that values the tolerance calls equal never hash differently.
		/// </summary>
		public int GetHashCode(float f) { return 0; }
	}

	[Fact]
	public void LookAtTurnsToTheTargetAtMostEveryHalfSecond() {
		TestScene.Load();
		GameObject target = new GameObject("Target");
		script_lookAt look = new GameObject("Billboard").AddComponent<script_lookAt>();
		look.lookAtTarget = target;
		look.transform.position = new Vector3(10, 0, 10);
		// After 0.6 s the billboard has turned once, to a yaw of 45.
		Engine.Step(0.6f);
		Assert.Equal(45, look.transform.eulerAngles.y, 3);

		target.transform.position = new Vector3(10, 0, 0);
		// After the target moves, 0.3 s is too soon for another turn. A further 0.3 s, past half a
		// second in total, brings the yaw to 0.
		Engine.Step(0.3f);
		Assert.Equal(45, look.transform.eulerAngles.y, 3);
		Engine.Step(0.3f);
		Assert.Equal(0, look.transform.eulerAngles.y, 3);
	}

	[Fact]
	public void MeshLodSwapsToTheAlternateMeshWithinDistanceAndBackBeyondIt() {
		TestScene.Load();
		GameObject cam = new GameObject("CameraMove");
		GameObject zombie = new GameObject("Zombie");
		SkinnedMeshRenderer skin = zombie.AddComponent<SkinnedMeshRenderer>();
		Mesh original = skin.sharedMesh = new Mesh();
		script_meshLOD lod = zombie.AddComponent<script_meshLOD>();
		lod.mesh = new Mesh();
		lod.distance = 30;
		lod.cameraMove = cam;
		zombie.transform.position = new Vector3(0, 0, 50);

		// The camera starts 50 away from the zombie, beyond the distance of 30, so the original
		// mesh stays.
		Engine.Step(0.1f);
		Assert.Same(original, skin.sharedMesh);
		// At 20 away the zombie takes the alternate mesh with one-bone skinning. At 40 away it
		// returns to the original mesh with two bones.
		cam.transform.position = new Vector3(0, 0, 30);
		Engine.Step(0.1f);
		Assert.Same(lod.mesh, skin.sharedMesh);
		Assert.Equal(SkinQuality.Bone1, skin.quality);
		cam.transform.position = new Vector3(0, 0, 10);
		Engine.Step(0.1f);
		Assert.Same(original, skin.sharedMesh);
		Assert.Equal(SkinQuality.Bone2, skin.quality);
	}
}
