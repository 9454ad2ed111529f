// Unity engine stand-in: Component, Behaviour and MonoBehaviour (enabled state, coroutines).
using System;
using System.Collections;

namespace UnityEngine {
	public class Component : Object {
		internal bool awoken, running, started;	// running: OnEnable sent and OnDisable not yet
		internal System.Reflection.MethodInfo[] messages;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component {
		internal bool enabledField = true;
		public bool enabled {
			get { return enabledField; }
			set {
				if (enabledField == value) return;
				enabledField = value;
				if (value) UnityHost.Wake(this);
				else if (running) UnityHost.Disable(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		// runs the routine to its first yield at once; refused on an inactive object, as in Unity
		public Coroutine StartCoroutine(IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			UnityHost.coroutines.Add(c);
			c.Step();
			return c;
		}
		public void StopCoroutine(IEnumerator routine) {
			foreach (Coroutine c in UnityHost.coroutines)
				if (c.owner == this && c.routine == routine) c.done = true;
		}
	}
}
