// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Transform, MonoBehaviour): the lifecycle the scripts rely on, run by Engine below.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine {

	public class Object {
		public string name = string.Empty;
		internal bool destroyed;

		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static void Destroy(Object obj) {
			if (obj != null) {
				Engine.destroyQueue.Add(obj);
			}
		}

		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj as GameObject ?? (obj as Component).gameObject;
			// Unlike Unity, which only keeps root objects and warns for a child, this stub marks
			// the root of the whole hierarchy, so a child call keeps everything above and beside
			// it.
			go.transform.root.gameObject.dontDestroy = true;
		}

		public static Object FindObjectOfType(Type type) {
			foreach (GameObject go in Engine.scene.ToList()) {
				if (go.activeInHierarchy) {
					Component c = go.components.FirstOrDefault(type.IsInstanceOfType);
					if (c != null) {
						return c;
					}
				}
			}
			return null;
		}

		// Deep-copies a GameObject's hierarchy and components; references inside it point at the copies.
		public static Object Instantiate(Object original) {
			GameObject src = original as GameObject ?? (original as Component).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = src.CopyTree(null, map);
			copy.name = src.name + "(Clone)";
			foreach (Object o in map.Values) {
				Component c = o as Component;
				if (c != null) {
					c.RelinkFields(map);
				}
			}
			List<GameObject> added = copy.transform.Descendants().Select(t => t.gameObject).ToList();
			Engine.scene.AddRange(added);
			Engine.Awake(added);
			return original is GameObject ? copy : map[original];
		}

		public override string ToString() {
			return name;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool dontDestroy;
		private bool active = true;
		public string tag = "Untagged";

		public GameObject(string name) {
			this.name = name;
			// Every new object gets a RectTransform in this stub, where Unity gives a plain
			// Transform.
			transform = new RectTransform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.scene.Add(this);
		}

		private GameObject(bool asCopy) {
		}

		public Transform transform { get; private set; }

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			// Unlike Unity, this only stores the flag: no OnEnable or OnDisable runs on the
			// components.
			active = value;
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			c.name = name;
			foreach (FieldInfo f in Engine.Fields(typeof(T))) {
				if (typeof(UnityEventBase).IsAssignableFrom(f.FieldType) && f.GetValue(c) == null) {
					f.SetValue(c, Activator.CreateInstance(f.FieldType));
				}
			}
			components.Add(c);
			if (!Engine.building && Engine.scene.Contains(this)) {
				Engine.Awake(c);
			}
			return c;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>() {
			return components.OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>() {
			// Unlike Unity's default, this searches inactive descendants too.
			return transform.Descendants().Select(t => t.gameObject.GetComponent<T>()).FirstOrDefault(c => c != null);
		}

		public void SendMessage(string methodName, object value) {
			foreach (Component c in components.ToList()) {
				MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				// A method that no component has is skipped silently here, where Unity logs an
				// error by default.
				if (m != null) {
					m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
				}
			}
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			// An undefined tag gives an empty array here, where Unity throws.
			return Engine.scene.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}

		internal GameObject CopyTree(Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(false);
			copy.name = name;
			copy.tag = tag;
			copy.active = active;
			map[this] = copy;
			foreach (Component c in components) {
				Component cc = c.Copy();
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			copy.transform = (Transform)map[transform];
			copy.transform.children = new List<Transform>();
			copy.transform.parent = parent;
			if (parent != null) {
				parent.children.Add(copy.transform);
			}
			foreach (Transform child in transform.children) {
				child.gameObject.CopyTree(copy.transform, map);
			}
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		internal bool awoken;
		internal bool started;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		internal Component Copy() {
			Component c = (Component)MemberwiseClone();
			c.awoken = false;
			c.started = false;
			foreach (FieldInfo f in Engine.Fields(GetType())) {
				UnityEventBase e = f.GetValue(this) as UnityEventBase;
				if (e != null) {
					f.SetValue(c, e.Copy());
				}
			}
			return c;
		}

		internal void RelinkFields(Dictionary<Object, Object> map) {
			foreach (FieldInfo f in Engine.Fields(GetType())) {
				Object o = f.GetValue(this) as Object;
				if ((object)o != null && map.ContainsKey(o)) {
					f.SetValue(this, map[o]);
				}
			}
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine co = new Coroutine { owner = this, routine = routine };
			Engine.Step(co);
			if (!co.done) {
				Engine.coroutines.Add(co);
			}
			return co;
		}
	}

	public class Transform : Component {
		public Transform parent { get; internal set; }
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 position;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;

		public Transform root {
			get { return parent == null ? this : parent.root; }
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		public void SetParent(Transform p, bool worldPositionStays) {
			if (parent != null) {
				parent.children.Remove(this);
			}
			// worldPositionStays is ignored, and position and localPosition stay separate fields
			// that are never recomputed, unlike Unity, which keeps them linked.
			parent = p;
			if (p != null) {
				p.children.Add(this);
			}
		}

		public void Rotate(Vector3 euler) {
			eulerAngles = eulerAngles + euler;
		}

		internal IEnumerable<Transform> Descendants() {
			yield return this;
			foreach (Transform child in children.ToList()) {
				foreach (Transform t in child.Descendants()) {
					yield return t;
				}
			}
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}
}
