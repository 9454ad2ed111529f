// Unity engine stand-in: Object, the base of engine objects (Unity's null semantics, Destroy, Instantiate, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		static readonly Type[] engineTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject) };
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		string _name;
		internal bool destroyed;

		public string name {
			get { Component c = this as Component; return c != null && c.gameObject != null ? c.gameObject.name : _name; }
			set { Component c = this as Component; if (c != null && c.gameObject != null) c.gameObject.name = value; else _name = value; }
		}
		public override bool Equals(object o) { return (o == null || o is Object) && this == (Object)o; }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		// a destroyed object compares equal to null, as in Unity
		static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) {
			if ((object)a == null || (object)b == null) return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj, float t = 0f) { UnityHost.Destroy(obj, t); }
		public static void DestroyObject(Object obj, float t = 0f) { UnityHost.Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { UnityHost.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// The root of the hierarchy is kept even when target is a child, unlike Unity, which
			// only warns and keeps nothing when DontDestroyOnLoad is given a non-root object.
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type type) { return UnityHost.FindAll(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) { return UnityHost.FindAll(type).ToArray(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return UnityHost.FindAll(typeof(T)).Cast<T>().ToArray(); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

		// copies the object (a GameObject with its children and components); references inside the copy point at the copies
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) {
				Object o = (Object)New(original.GetType());
				map[original] = o;
				CopyFields(original, o, map);
				o.name = original.name + "(Clone)";
				return o;
			}
			var pairs = new List<Component>();
			GameObject go = CloneTree(src, map, pairs);
			go.name = src.name + "(Clone)";
			foreach (Component c in pairs) {
				Component copy = (Component)map[c];
				CopyFields(c, copy, map);
				if (c is Behaviour) ((Behaviour)copy).enabledField = ((Behaviour)c).enabledField;
			}
			go.transform.position = position;
			go.transform.rotation = rotation;
			UnityHost.Activate(go);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<Component> pairs) {
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeField = src.activeSelf };
			Transform t = go.transform, st = src.transform;
			t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
			map[src] = go;
			map[st] = t;
			foreach (Component c in src.components)
				if (!(c is Transform)) {
					map[c] = go.AddRaw((Component)New(c.GetType()));
					pairs.Add(c);
				}
			foreach (Transform child in st.children)
				CloneTree(child.gameObject, map, pairs).transform.Reparent(t, false);
			return go;
		}

		internal static object New(Type t) {
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
		}

		// every instance field, private ones of base classes too; the engine's own bookkeeping is left out
		static FieldInfo[] Fields(Type type) {
			FieldInfo[] fs;
			if (!fieldCache.TryGetValue(type, out fs)) {
				var list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					if (Array.IndexOf(engineTypes, t) < 0)
						list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
				fieldCache[type] = fs = list.ToArray();
			}
			return fs;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map) {
			// Every field is copied here, private ones without [SerializeField] and
			// [NonSerialized] ones too, unlike Unity's Instantiate, which copies only serialized
			// fields and leaves the rest at their initializers.
			foreach (FieldInfo f in Fields(src.GetType())) {
				object v = Remap(f.GetValue(src), map);
				if (v != Keep) f.SetValue(dst, v);
			}
		}

		// a field Unity does not serialize (a dictionary, a coroutine, ...): the copy keeps what its constructor gave it
		static readonly object Keep = new object();

		// Objects of the copied tree -> their copies; arrays, lists and [Serializable] classes copied; System collections and
		// coroutines not (Keep); the rest shared
		static object Remap(object v, Dictionary<object, object> map) {
			object m;
			if (v == null || v.GetType().IsValueType || v is string) return v;
			if (map.TryGetValue(v, out m)) return m;
			if (v is Object || v is Delegate) return v;
			Type t = v.GetType();
			if (v is Array && t.GetArrayRank() == 1) {
				Array a = (Array)((Array)v).Clone();
				map[v] = a;
				if (!t.GetElementType().IsValueType)
					for (int i = 0; i < a.Length; i++) a.SetValue(Element(a.GetValue(i), map), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList src = (IList)v, l = (IList)Activator.CreateInstance(t, src.Count);
				map[v] = l;
				foreach (object e in src) l.Add(Element(e, map));
				return l;
			}
			if ((t.Attributes & TypeAttributes.Serializable) != 0 && !(t.Namespace ?? "").StartsWith("System")) {
				object c = New(t);
				map[v] = c;
				CopyFields(v, c, map);
				return c;
			}
			if ((t.Namespace ?? "").StartsWith("System") || t.IsDefined(typeof(CompilerGeneratedAttribute), false)) return Keep;
			// An instance of a non-[Serializable] class outside System ends up shared by original
			// and copy, unlike Unity, where such a field is not serialized and the copy keeps its
			// initializer.
			return v;
		}

		static object Element(object v, Dictionary<object, object> map) {
			object m = Remap(v, map);
			return m == Keep ? null : m;
		}
	}
}
