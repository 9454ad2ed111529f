// Unity engine stand-in: UnityHost, the host's side (frame loop, scenes, input, screen) and the engine's lifecycle bookkeeping.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	internal enum Msg { Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy }

	public static class UnityHost {
		// every exception a script's message or coroutine threw (also written to stderr), cleared by Reset
		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal static readonly List<GameObject> live = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<Type, MethodInfo[]> methods = new Dictionary<Type, MethodInfo[]>();
		static string activeScene = "", pendingScene;
		static bool building, inFrame;

		public static string ActiveScene { get { return activeScene; } }

		public static void Reset() {
			foreach (GameObject go in live) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			live.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			pendingScene = null;
			activeScene = "";
			building = inFrame = false;
			Exceptions.Clear();
			Time.Reset();
			Input.Reset();
			SetScreenSize(1280, 720);
			PlayerPrefs.Unload();
			Resources.UnloadAll();
			Application.OpenedURLs.Clear();
			Application.isPlaying = true;
			Analytics.Analytics.Events.Clear();
			Advertisements.Advertisement.initialized = false;
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void LoadScene(string name) {
			// An unregistered name throws here, whereas Unity logs an error and keeps the current
			// scene.
			if (name == null || !scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded: it is not registered with UnityHost.RegisterScene");
			if (inFrame) pendingScene = name;
			else Load(name);
		}

		// as a scene file loads: every object is built first, then Awake/OnEnable are sent
		static void Load(string name) {
			foreach (GameObject go in live.ToArray())
				if (go.transform.p == null && !go.keep) DestroyNow(go, false);
			live.RemoveAll(g => g.destroyed);
			activeScene = name;
			building = true;
			try {
				scenes[name]();
			} finally {
				building = false;
			}
			foreach (GameObject go in live.ToArray())
				if (go.transform.p == null) Activate(go);
		}

		public static void Frame(float dt = 1f / 60f) {
			inFrame = true;
			try {
				Time.Advance(dt);
				foreach (MonoBehaviour b in Running())
					if (b.running && !b.started) {
						b.started = true;
						Send(b, Msg.Start);
					}
				// FixedUpdate runs exactly once per frame here (none while timeScale is 0),
				// whereas Unity runs it zero or more times per frame in steps of
				// Time.fixedDeltaTime.
				if (Time.timeScale > 0) Call(Msg.FixedUpdate);
				Call(Msg.Update);
				Resume(false);
				foreach (GameObject go in live.ToArray())
					foreach (Animator a in go.components.OfType<Animator>().ToArray())
						if (a.running) a.Advance(Time.deltaTime);
				Call(Msg.LateUpdate);
				Resume(true);
				DestroyDue();
				Input.EndFrame();
			} finally {
				inFrame = false;
			}
			if (pendingScene != null) {
				string s = pendingScene;
				pendingScene = null;
				Load(s);
			}
		}
		public static void RunFrames(int count, float dt = 1f / 60f) { for (int i = 0; i < count; i++) Frame(dt); }
		public static void RunSeconds(float seconds, float dt = 1f / 60f) { RunFrames((int)Math.Ceiling(seconds / dt - 1e-4), dt); }

		public static void KeyDown(KeyCode key) { Input.Press(key); }
		public static void KeyUp(KeyCode key) { Input.Release(key); }
		public static void MouseDown(Vector3 screenPos) { Input.mousePosition = screenPos; Input.Press(KeyCode.Mouse0); }
		public static void MouseUp() { Input.Release(KeyCode.Mouse0); }
		public static void MouseMove(Vector3 screenPos) { Input.mousePosition = screenPos; }
		public static void SetScreenSize(int width, int height) { Screen.width = width; Screen.height = height; }

		static List<MonoBehaviour> Running() {
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in live)
				foreach (Component c in go.components)
					if (c.running && c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}
		static void Call(Msg message) {
			foreach (MonoBehaviour b in Running())
				if (b.running && b.started) Send(b, message);
		}
		static void Resume(bool endPass) {
			foreach (Coroutine c in coroutines.Where(c => c.Ready(endPass)).ToList())
				if (!c.done) c.Step();
			coroutines.RemoveAll(c => c.done);
		}
		internal static void StopCoroutines(Component owner) {
			foreach (Coroutine c in coroutines)
				if (ReferenceEquals(c.owner, owner)) c.done = true;
		}

		// a script message by name (private ones too, found once per type); what it throws is logged and kept
		internal static void Send(Component c, Msg message) {
			MethodInfo m = (c.messages ?? (c.messages = Methods(c.GetType())))[(int)message];
			if (m == null) return;
			try {
				IEnumerator r = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null) as IEnumerator;
				// Any message that returns an IEnumerator becomes a coroutine here, whereas Unity
				// does this for Start but not for Awake or Update.
				if (r != null) ((MonoBehaviour)c).StartCoroutine(r);
			} catch (Exception e) {
				Log(e, c, message.ToString());
			}
		}
		static MethodInfo[] Methods(Type type) {
			MethodInfo[] ms;
			if (methods.TryGetValue(type, out ms)) return ms;
			string[] names = Enum.GetNames(typeof(Msg));
			ms = new MethodInfo[names.Length];
			for (int i = 0; i < names.Length; i++)
				for (Type t = type; ms[i] == null && t != typeof(MonoBehaviour) && typeof(MonoBehaviour).IsAssignableFrom(t); t = t.BaseType)
					ms[i] = t.GetMethod(names[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			return methods[type] = ms;
		}
		internal static void Log(Exception e, Object context, string where) {
			Exceptions.Add(e);
			Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + " (in " + ((object)context == null ? "?" : context.GetType().Name) + "." + where + ")\n" + e.StackTrace);
		}

		internal static void ActiveChanged(GameObject go, bool was) {
			bool now = go.activeInHierarchy;
			if (was && !now) Deactivate(go);
			else if (now && !was) Activate(go);
		}
		internal static void Activate(GameObject go) {
			if (building || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) Wake(c);
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.activeField) Activate(t.gameObject);
		}
		// Awake once, then OnEnable if enabled; only on an active object outside a scene build
		internal static void Wake(Component c) {
			if (building || c.destroyed || !c.gameObject.activeInHierarchy) return;
			if (!c.awoken) {
				c.awoken = true;
				Send(c, Msg.Awake);
			}
			Behaviour b = c as Behaviour;
			if (b != null && b.enabledField && !c.running && !c.destroyed && c.gameObject.activeInHierarchy) {
				c.running = true;
				Send(c, Msg.OnEnable);
			}
		}
		internal static void Deactivate(GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				if (c.running) Disable(c);
				StopCoroutines(c);
			}
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.activeField) Deactivate(t.gameObject);
		}
		internal static void Disable(Component c) {
			c.running = false;
			Send(c, Msg.OnDisable);
		}

		internal static IEnumerable<Object> FindAll(Type type) {
			for (int i = 0; i < live.Count; i++) {
				GameObject go = live[i];
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) yield return c;
			}
		}

		// Destroy happens at the end of the frame (or t seconds of game time later)
		internal static void Destroy(Object obj, float t) {
			if ((object)obj != null) pendingDestroy.Add(new KeyValuePair<Object, double>(obj, t > 0 ? Time.timeD + t : double.MinValue));
		}
		static void DestroyDue() {
			for (int n = 0; n < 10; n++) {
				var due = pendingDestroy.Where(d => d.Value <= Time.timeD).ToList();
				if (due.Count == 0) break;
				pendingDestroy.RemoveAll(d => d.Value <= Time.timeD);
				foreach (var d in due) DestroyNow(d.Key, false);
				live.RemoveAll(g => g.destroyed);
			}
		}
		internal static void DestroyNow(Object o, bool compact = true) {
			// Destroying a Transform is silently ignored here, whereas Unity logs an error.
			if (!o || o is Transform) return;
			GameObject go = o as GameObject;
			Component c = o as Component;
			if (go != null) {
				if (go.activeInHierarchy) Deactivate(go);
				SendDestroy(go);
				if (go.transform.p != null) go.transform.p.children.Remove(go.transform);
				Kill(go);
				if (compact) live.RemoveAll(g => g.destroyed);
			} else if (c != null) {
				if (c.running) Disable(c);
				StopCoroutines(c);
				if (c.awoken) Send(c, Msg.OnDestroy);
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			} else o.destroyed = true;
		}
		static void SendDestroy(GameObject go) {
			foreach (Component c in go.components.ToArray())
				if (c.awoken) Send(c, Msg.OnDestroy);
			foreach (Transform t in go.transform.children.ToArray()) SendDestroy(t.gameObject);
		}
		static void Kill(GameObject go) {
			go.destroyed = true;
			foreach (Component c in go.components) {
				c.destroyed = true;
				if (c is MonoBehaviour) StopCoroutines(c);
			}
			foreach (Transform t in go.transform.children) Kill(t.gameObject);
		}
	}
}
