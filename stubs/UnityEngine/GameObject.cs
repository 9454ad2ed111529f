// Unity engine stand-in: GameObject (name, tag, layer, active state, components, Find).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeField = true, prefab, keep;
		readonly Transform tm;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool prefab) {
			this.name = name;
			this.prefab = prefab;
			tm = (Transform)AddRaw(new Transform());
			if (!prefab) UnityHost.live.Add(this);
		}
		// a prefab asset: outside the live scene, no messages, copied into the scene by Instantiate
		internal static GameObject CreatePrefab(string name) { return new GameObject(name, true); }

		public Transform transform { get { return tm; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is taken as a tag here, unlike Unity, whose tag setter throws for a tag not
		/// defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool CompareTag(string tag) { return this.tag == tag; }

		public bool activeSelf { get { return activeField; } }
		public bool activeInHierarchy { get { return !prefab && !destroyed && activeField && (tm.p == null || tm.p.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) {
			if (activeField == value) return;
			bool was = activeInHierarchy;
			activeField = value;
			UnityHost.ActiveChanged(this, was);
		}

		internal Component AddRaw(Component c) {
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public Component AddComponent(Type componentType) {
			Component c = AddRaw((Component)New(componentType));
			UnityHost.Wake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			var list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}
		void Collect<T>(List<T> list, bool includeInactive) {
			if (!includeInactive && !activeInHierarchy) return;
			list.AddRange(components.OfType<T>());
			foreach (Transform c in tm.children) c.gameObject.Collect(list, includeInactive);
		}
		public T GetComponentInParent<T>() {
			for (Transform t = tm; t != null; t = t.p) {
				T c = t.gameObject.activeInHierarchy ? t.GetComponent<T>() : default(T);
				if (c != null) return c;
			}
			return default(T);
		}

		// active objects only; "a/b" finds b under a parent named a, "/a/b" starts at a root
		public static GameObject Find(string name) {
			string[] parts = name.Split('/');
			foreach (GameObject go in UnityHost.live)
				if (go.activeInHierarchy && go.name == parts[parts.Length - 1]) {
					Transform t = go.tm;
					int i = parts.Length - 2;
					for (; i >= 0 && parts[i] != ""; i--) {
						t = t.p;
						if (t == null || t.name != parts[i]) break;
					}
					if (i < 0 || parts[i] == "" && t != null && t.p == null) return go;
				}
			return null;
		}
		/// <summary>
		/// Any tag gives its active matches, possibly none, unlike Unity, which throws for a tag
		/// not defined in the project.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return UnityHost.live.Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }

		// moved under a prefab (or back out), a subtree leaves (or joins) the live scene
		internal void SetPrefab(bool value) {
			if (prefab == value) return;
			prefab = value;
			if (value) UnityHost.live.Remove(this); else UnityHost.live.Add(this);
			foreach (Transform c in tm.children) c.gameObject.SetPrefab(value);
		}
	}
}
