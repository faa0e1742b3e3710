// Stand-in for the Unity engine, not the engine itself: only the members the game's scripts call, a
// scene with a frame loop that sends the scripts' messages (Awake, Start, Update, LateUpdate, OnDestroy)
// by reflection as Unity does, and Engine, the host-side calls with which a program plays the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>Host side: the scene, prefabs and the frame loop.</summary>
	public static class Engine {
		internal static readonly List<GameObject> scene = new List<GameObject>();

		/// <summary>A GameObject kept out of the scene, as a prefab is: its scripts get no messages.</summary>
		public static GameObject Prefab(string name) {
			GameObject g = new GameObject(name);
			scene.Remove(g);
			return g;
		}

		/// <summary>Runs one frame of dt seconds, with keys pressed during it.</summary>
		public static void Step(float dt, params KeyCode[] keys) {
			Input.down = keys;
			Time.deltaTime = dt * Time.timeScale;
			Time.timeSinceLevelLoad += Time.deltaTime;
			List<MonoBehaviour> live = scene.Where(g => g.active).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
			foreach(MonoBehaviour c in live.Where(c => !c.started)) {
				c.started = true;
				Send(c, "Start");
			}
			live.ForEach(c => Send(c, "Update"));
			live.ForEach(c => Send(c, "LateUpdate"));
			Input.down = new KeyCode[0];
		}

		internal static void Send(object target, string message) {
			for(Type t = target.GetType(); t != null; t = t.BaseType) {
				MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if(m != null) {
					m.Invoke(target, null);
					return;
				}
			}
		}
	}

	public class Object {
		public string name { get; set; }

		/// <summary>
		/// Only a null reference tests false here, unlike Unity, where a destroyed object also
		/// tests false.
		/// </summary>
		public static implicit operator bool(Object o) { return o != null; }

		/// <summary>Clones a GameObject into the scene with copies of its components, then wakes them.</summary>
		public static Object Instantiate(Object original) {
			GameObject from = (GameObject)original;
			GameObject g = new GameObject(from.name + "(Clone)");
			g.active = from.active;
			g.transform.localPosition = from.transform.localPosition;
			// Child objects are not copied, unlike Unity, which clones the whole hierarchy;
			// Skip(1) passes over the original's Transform, since the new GameObject already made
			// one.
			foreach(Component c in from.components.Skip(1)) {
				// MemberwiseClone is shallow, so the clone shares array fields with the original,
				// unlike Unity, which gives the copy its own serialized arrays.
				Component copy = (Component)c.MemberwiseClone();
				copy.gameObject = g;
				g.components.Add(copy);
			}
			// Awake is sent even when the copy is inactive, unlike Unity, which holds Awake back
			// until the object is activated.
			g.components.ForEach(c => Engine.Send(c, "Awake"));
			return g;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class MonoBehaviour : Component {
		internal bool started;
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public bool active = true;
		public Transform transform { get; }

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		/// <summary>Adds a component; on a scene object its Awake runs at once.</summary>
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			// This checks only scene membership, so Awake runs on an inactive object too, unlike
			// Unity.
			if(Engine.scene.Contains(this)) {
				Engine.Send(c, "Awake");
			}
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public static GameObject Find(string name) { return Engine.scene.FirstOrDefault(g => g.active && g.name == name); }
	}

	/// <summary>Position only: no rotation or scale reaches the children.</summary>
	public class Transform : Component {
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 eulerAngles;

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>Reparenting keeps the world position.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				if(parentTransform != null) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if(value != null) {
					value.children.Add(this);
				}
				position = p;
			}
		}

		public int GetChildCount() { return children.Count; }
		public Transform GetChild(int i) { return children[i]; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public override string ToString() { return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ", " + z.ToString("0.00") + ")"; }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public override string ToString() { return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ")"; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer {}

	public class SkinnedMeshRenderer : Renderer {
		public Mesh sharedMesh;
		public SkinQuality quality;
	}

	public enum SkinQuality { Auto, Bone1, Bone2, Bone4 }

	public class Material : Object {
		public Vector2 mainTextureOffset;
	}

	public class Mesh : Object {}

	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	public static class Mathf {
		public const float Rad2Deg = (float)(180 / Math.PI);
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Clamp01(float f) { return Math.Max(0f, Math.Min(1f, f)); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		/// <summary>
		/// The result never reaches max here, while Unity's float Range can return max itself.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Time {
		public static float deltaTime;
		public static float timeSinceLevelLoad;
		public static float timeScale = 1;
	}

	public static class Debug {
		public static bool isDebugBuild;
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public enum KeyCode { None, Home, P, R, U, Z }

	public static class Input {
		internal static KeyCode[] down = new KeyCode[0];
		public static bool multiTouchEnabled;
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum ScreenOrientation { Unknown, AutoRotation }

	public static class Screen {
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static int width, height;
		public static bool fullScreen = true;
		public static ScreenOrientation orientation;

		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName = "";

		/// <summary>No level is built: the scene's objects are destroyed and the level's name is kept.</summary>
		public static void LoadLevel(string name) {
			foreach(Component c in Engine.scene.SelectMany(g => g.components).ToList()) {
				Engine.Send(c, "OnDestroy");
			}
			Engine.scene.Clear();
			loadedLevelName = name;
			Time.timeSinceLevelLoad = 0;
		}
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public static class SystemInfo {
		public static int processorCount = Environment.ProcessorCount;
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static int GetInt(string key) { int value; ints.TryGetValue(key, out value); return value; }
		public static bool HasKey(string key) { return ints.ContainsKey(key); }
	}

	public static class JsonUtility {
		public static T FromJson<T>(string json) { return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json); }
	}

	/// <summary>Reads the Resources folder beside the game library: a .prefab gives a prefab, other files text.</summary>
	public static class Resources {
		public static Object Load(string path) {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string name = Path.GetFileName(path);
			if(File.Exists(file + ".prefab")) {
				return Engine.Prefab(name);
			}
			string folder = Path.GetDirectoryName(file);
			string found = Directory.Exists(folder) ? Directory.GetFiles(folder, name + ".*").FirstOrDefault() : null;
			return found == null ? null : new TextAsset { name = name, text = File.ReadAllText(found) };
		}
	}
}

namespace UnityEngine.Android {
	public static class Permission {
		public const string ExternalStorageWrite = "android.permission.WRITE_EXTERNAL_STORAGE";
		/// <summary>Host side: the permissions the user has granted.</summary>
		public static readonly HashSet<string> granted = new HashSet<string>();
		public static bool HasUserAuthorizedPermission(string permission) { return granted.Contains(permission); }
	}
}
