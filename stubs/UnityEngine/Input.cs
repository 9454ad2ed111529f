// Unity engine stand-in: Input (keys and mouse pressed through UnityHost) and KeyCode with Unity's names and values.
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class Input {
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Always 0 here, as no touches are simulated, unlike Unity, which counts the fingers on a
		/// touch screen.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		internal static void Press(KeyCode key) { if (held.Add(key)) down.Add(key); }
		internal static void Release(KeyCode key) { if (held.Remove(key)) up.Add(key); }
		internal static void EndFrame() { down.Clear(); up.Clear(); }
		internal static void Reset() { held.Clear(); EndFrame(); mousePosition = Vector3.zero; }
	}

	// the keys the game reads, with Unity's values
	public enum KeyCode {
		Alpha1 = 49, Alpha2 = 50,
		A = 97, D = 100, E = 101, I = 105, J = 106, K = 107, L = 108, O = 111, R = 114, S = 115, W = 119, X = 120, Z = 122,
		Mouse0 = 323, JoystickButton0 = 330, JoystickButton1 = 331
	}
}
