// Unity engine stand-in: Resources (JSON data assets, placeholders), ScriptableObject, PlayerPrefs, Application, Debug, ScreenCapture, Analytics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {
	public class ScriptableObject : Object {
		/// <summary>
		/// No Awake or OnEnable is sent to the new instance here, unlike Unity.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	public sealed class Resources {
		static readonly Dictionary<string, List<Object>> cache = new Dictionary<string, List<Object>>();
		internal static void UnloadAll() { cache.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		// the same asset for the same path, as Unity does (placeholders: one per asked type)
		public static Object Load(string path, Type systemTypeInstance) {
			List<Object> list;
			if (!cache.TryGetValue(path, out list)) cache[path] = list = new List<Object>();
			foreach (Object c in list)
				if (c != null && systemTypeInstance.IsInstanceOfType(c)) return c;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (File.Exists(file) && list.Count > 0) return null;
			// A path with no JSON file still gives a placeholder here (null only for abstract
			// types), whereas Unity returns null for a missing asset.
			Object o = File.Exists(file) ? LoadJson(file, systemTypeInstance) : Placeholder(path, systemTypeInstance);
			if (o == null || !systemTypeInstance.IsInstanceOfType(o)) return null;
			o.name = Path.GetFileName(path);
			list.Add(o);
			return o;
		}

		// untyped loads guess the asset kind from the folder: materials, animator controllers, else a prefab
		static Object Placeholder(string path, Type t) {
			if (t == typeof(Object)) {
				string p = path.ToLowerInvariant();
				t = p.Contains("material") ? typeof(Material) : p.StartsWith("anictl/") ? typeof(RuntimeAnimatorController) : typeof(GameObject);
			}
			if (t == typeof(GameObject)) return GameObject.CreatePrefab(Path.GetFileName(path));
			if (t.IsAbstract) return null;
			return typeof(ScriptableObject).IsAssignableFrom(t) ? ScriptableObject.CreateInstance(t) : (Object)Activator.CreateInstance(t, true);
		}

		static Object LoadJson(string file, Type asked) {
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true })) {
				JsonElement root = doc.RootElement, cls;
				Type t = asked;
				if (root.TryGetProperty("class", out cls)) t = FindType(cls.GetString()) ?? asked;
				if (!typeof(ScriptableObject).IsAssignableFrom(t) || t.IsAbstract)
					throw new InvalidDataException("Resources: " + file + " names no ScriptableObject class");
				object so = ScriptableObject.CreateInstance(t);
				Fill(so, root);
				return (Object)so;
			}
		}

		static Type FindType(string name) {
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type t = a.GetType(name, false);
				if (t != null) return t;
			}
			return null;
		}

		static void Fill(object target, JsonElement obj) {
			for (Type t = target.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Only public fields are filled, whereas Unity also fills private fields
					// marked SerializeField.
					if (f.IsNotSerialized || f.IsInitOnly || !f.IsPublic) continue;
					JsonElement v;
					if (obj.TryGetProperty(f.Name, out v)) f.SetValue(target, Convert(v, f.FieldType));
				}
		}

		static object Convert(JsonElement e, Type t) {
			if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ToString();
			if (t == typeof(bool)) return e.ValueKind == JsonValueKind.Number ? e.GetDouble() != 0 : e.GetBoolean();
			if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
			if (t.IsPrimitive || t == typeof(decimal)) return System.Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
			if (typeof(Object).IsAssignableFrom(t)) return e.ValueKind == JsonValueKind.String ? Load(e.GetString(), t) : null;
			if (t.IsArray) {
				Array a = Array.CreateInstance(t.GetElementType(), e.GetArrayLength());
				int i = 0;
				foreach (JsonElement x in e.EnumerateArray()) a.SetValue(Convert(x, t.GetElementType()), i++);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList l = (IList)Activator.CreateInstance(t);
				foreach (JsonElement x in e.EnumerateArray()) l.Add(Convert(x, t.GetGenericArguments()[0]));
				return l;
			}
			object o = t == typeof(Color) ? new Color(0, 0, 0, 1) : Activator.CreateInstance(t, true);
			Fill(o, e);
			return o;
		}
	}

	// kept in <DEADRAIN_DATA_PATH>/PlayerPrefs.json, ints only (what csKey stores); loaded on first use (again after a reset or when the folder setting changes)
	public sealed class PlayerPrefs {
		static Dictionary<string, int> prefs;
		static string loadedFrom;
		internal static void Unload() { prefs = null; }

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, int> Prefs {
			get {
				string file = FilePath;
				if (prefs != null && file == loadedFrom) return prefs;
				loadedFrom = file;
				return prefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(file)) : new Dictionary<string, int>();
			}
		}

		/// <summary>
		/// Each SetInt writes the file at once, whereas Unity keeps changes in memory until Save or
		/// quit.
		/// </summary>
		public static void SetInt(string key, int value) { Prefs[key] = value; Save(); }
		public static int GetInt(string key, int defaultValue = 0) { int v; return Prefs.TryGetValue(key, out v) ? v : defaultValue; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs)); }
	}

	public sealed class Application {
		// stand-in: settable so editor-mode code paths can be exercised; back to true on reset
		public static bool isPlaying { get; set; } = true;
		public static readonly List<string> OpenedURLs = new List<string>();
		/// <summary>
		/// Records the URL instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) { OpenedURLs.Add(url); }

		// the DEADRAIN_DATA_PATH setting (default ~/.local/share/DeadRain), created on use
		public static string persistentDataPath {
			get {
				string p = Environment.GetEnvironmentVariable("DEADRAIN_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "DeadRain");
				Directory.CreateDirectory(p);
				return p;
			}
		}
	}

	public sealed class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		/// <summary>
		/// The body is empty, whereas Unity clears the developer console here.
		/// </summary>
		public static void ClearDeveloperConsole() { }
	}

	public static class ScreenCapture {
		// a blank 1x1 PNG so the call leaves a file behind
		static readonly byte[] blankPng = System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
		/// <summary>
		/// superSize is ignored, whereas in Unity it multiplies the capture's resolution.
		/// </summary>
		public static void CaptureScreenshot(string filename, int superSize = 1) {
			string dir = Path.GetDirectoryName(Path.GetFullPath(filename));
			Directory.CreateDirectory(dir);
			File.WriteAllBytes(filename, blankPng);
		}
	}
}

namespace UnityEngine.Analytics {
	public enum AnalyticsResult { Ok }

	public static class Analytics {
		// every custom event sent, with a copy of its data
		public static readonly List<KeyValuePair<string, Dictionary<string, object>>> Events = new List<KeyValuePair<string, Dictionary<string, object>>>();
		/// <summary>
		/// Nothing is sent anywhere and the result is always Ok, unlike Unity's service.
		/// </summary>
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) {
			Events.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName,
				eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData)));
			return AnalyticsResult.Ok;
		}
	}
}
