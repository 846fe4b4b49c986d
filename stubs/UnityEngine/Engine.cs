// Stand-in for the Unity player loop: the host registers scene builders and runs frames;
// Awake, Start, Update, LateUpdate and OnDestroy are called by reflection, coroutines are
// stepped, Destroy and Application.LoadLevel take effect at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal Func<bool> ready;
		internal bool done;
	}

	public class YieldInstruction {
	}

	public class WaitForSeconds : YieldInstruction {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Engine {
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool building;
		internal static string pendingLevel;
		internal static string cacheFolder;
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		static Engine() {
			Reset(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AhaGame"));
		}

		public static string loadedLevel { get; private set; }

		// The scene's objects, roots first, each followed by its children.
		public static IEnumerable<GameObject> Objects() {
			return scene.Where(go => go.transform.parent == null).ToList().SelectMany(go => go.transform.Descendants()).Select(t => t.gameObject);
		}

		public static void RegisterScene(string name, Action builder) {
			builders[name] = builder;
		}

		// Takes a prefab out of the scene: an asset is never awoken, started or updated.
		public static GameObject Asset(GameObject prefab) {
			foreach (Transform t in prefab.transform.Descendants()) {
				scene.Remove(t.gameObject);
			}
			return prefab;
		}

		// Sets a field by name, private or serialized, as a scene file would.
		public static void SetField(object target, string field, object value) {
			Fields(target.GetType()).First(f => f.Name == field).SetValue(target, value);
		}

		// Points PlayerPrefs and the cache at a folder and starts from an empty player.
		public static void Reset(string dataFolder) {
			Quit();
			coroutines.Clear();
			scene.Clear();
			pendingLevel = null;
			loadedLevel = null;
			Time.Reset();
			Directory.CreateDirectory(dataFolder);
			cacheFolder = Path.Combine(dataFolder, "cache");
			PlayerPrefs.Open(Path.Combine(dataFolder, "prefs.txt"));
			Application.platform = Application.EnvironmentPlatform();
			Application.systemLanguage = Application.EnvironmentLanguage();
			Input.mousePosition = Vector3.zero;
		}

		// Destroys every object, as quitting the player does.
		public static void Quit() {
			destroyQueue.AddRange(scene);
			FlushDestroy();
		}

		// input, if given, is the host's taps of this frame: after Start, before Update.
		public static void Frame(float deltaTime, Action input = null) {
			// This loop calls no FixedUpdate, which the Unity player loop does.
			Time.Advance(deltaTime);
			foreach (MonoBehaviour b in Behaviours()) {
				if (!b.started) {
					b.started = true;
					Call(b, "Start");
				}
			}
			input?.Invoke();
			CallStarted("Update");
			foreach (Coroutine co in coroutines.ToList()) {
				if (!co.done && (co.owner == null || co.ready())) {
					Step(co);
				}
			}
			coroutines.RemoveAll(co => co.done);
			CallStarted("LateUpdate");
			FlushDestroy();
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				destroyQueue.AddRange(scene.Where(go => !go.transform.root.gameObject.dontDestroy));
				FlushDestroy();
				Build(level);
			}
		}

		static void Build(string level) {
			building = true;
			int first = scene.Count;
			try {
				// An unregistered level name throws KeyNotFoundException here, after the old scene
				// is already destroyed. Unity instead reports the missing scene and keeps the
				// current one.
				builders[level]();
			} finally {
				building = false;
			}
			loadedLevel = level;
			// Awake runs on the new objects only after the builder returns, so fields set while
			// building are seen by Awake.
			Awake(scene.Skip(first).ToList());
			FlushDestroy();
		}

		// Behaviours of objects active in the hierarchy; objects destroyed are out of the scene.
		static IEnumerable<MonoBehaviour> Behaviours() {
			return scene.ToList().SelectMany(go => go.components.ToList().OfType<MonoBehaviour>()
				.Where(b => b.awoken && b.enabled && go.activeInHierarchy));
		}

		static void CallStarted(string name) {
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.started) {
					Call(b, name);
				}
			}
		}

		internal static void Awake(List<GameObject> objects) {
			foreach (GameObject go in objects) {
				foreach (Component c in go.components.ToList()) {
					Awake(c);
				}
			}
		}

		internal static void Awake(Component c) {
			if (!c.awoken) {
				c.awoken = true;
				Call(c, "Awake");
			}
		}

		internal static void Step(Coroutine co) {
			try {
				if (co.owner == null || !co.routine.MoveNext()) {
					co.done = true;
					return;
				}
			} catch (Exception e) {
				Debug.LogException(e);
				co.done = true;
				return;
			}
			object current = co.routine.Current;
			int frame = Time.frameCount;
			WaitForSeconds wait = current as WaitForSeconds;
			WWW www = current as WWW;
			if (wait != null) {
				float until = Time.time + wait.seconds;
				co.ready = () => Time.time >= until;
			} else if (www != null) {
				co.ready = () => www.isDone && Time.frameCount > frame;
			} else {
				co.ready = () => Time.frameCount > frame;
			}
		}

		static void FlushDestroy() {
			while (destroyQueue.Count > 0) {
				List<Object> list = destroyQueue.Distinct().ToList();
				destroyQueue.Clear();
				foreach (Object o in list) {
					DestroyNow(o);
				}
			}
		}

		static void DestroyNow(Object o) {
			if (o.destroyed) {
				return;
			}
			GameObject go = o as GameObject;
			Component comp = o as Component;
			if (go != null) {
				List<Transform> all = go.transform.Descendants().ToList();
				foreach (Transform t in all) {
					foreach (Component c in t.gameObject.components.ToList()) {
						if (c.awoken) {
							Call(c, "OnDestroy");
						}
					}
				}
				go.transform.SetParent(null, false);
				foreach (Transform t in all) {
					t.gameObject.components.ForEach(c => c.destroyed = true);
					t.gameObject.destroyed = true;
					scene.Remove(t.gameObject);
				}
			} else if (comp != null) {
				// A lone component gets OnDestroy even if it was never awoken, unlike the object
				// path above. Unity calls it only for objects that have been active.
				Call(comp, "OnDestroy");
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
			} else {
				o.destroyed = true;
			}
		}

		static void Call(Component c, string name) {
			MethodInfo m = Method(c.GetType(), name);
			if (m == null) {
				return;
			}
			try {
				m.Invoke(c, null);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
		}

		static MethodInfo Method(Type type, string name) {
			string key = type.FullName + "." + name;
			if (!methods.ContainsKey(key)) {
				MethodInfo m = null;
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				methods[key] = m;
			}
			return methods[key];
		}

		internal static IEnumerable<FieldInfo> Fields(Type type) {
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					yield return f;
				}
			}
		}
	}
}
