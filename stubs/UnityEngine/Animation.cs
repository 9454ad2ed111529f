// Unity engine stand-in: legacy Animation, Animator, curves, clips and audio; Animation and AudioSource record what is played, nothing moves or sounds.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public sealed class AnimationClip : Object {
		// stand-in: settable so scene builders can give clips a length
		public float length { get; set; }
		public AnimationEvent[] events { get; set; }
	}

	// a method called by name on the Animator's object when its clip's time passes time (seconds)
	public sealed class AnimationEvent {
		public string functionName { get; set; }
		public float time { get; set; }
	}

	// lists, not dictionaries, so Instantiate gives each copy its own
	public class Animation : Behaviour {
		List<string> names = new List<string>();
		List<AnimationClip> clips = new List<AnimationClip>();
		float startTime;
		string playing;	// the clip last played, null after Stop

		public void AddClip(AnimationClip clip, string newName) {
			int i = names.IndexOf(newName);
			if (i >= 0) clips[i] = clip; else { names.Add(newName); clips.Add(clip); }
		}
		public AnimationClip GetClip(string name) { int i = names.IndexOf(name); return i >= 0 ? clips[i] : null; }
		// unknown clips are recorded too and play until stopped (no length to run out)
		public bool Play(string animation) { playing = animation; startTime = Time.time; return names.Contains(animation); }
		public void Stop() { playing = null; }
		public bool IsPlaying(string name) {
			AnimationClip c = GetClip(name);
			return playing == name && name != null && (c == null || Time.time - startTime < c.length);
		}
	}

	// the game's curves are AnimationCurve.Linear: two keys, straight between them, clamped outside
	public class AnimationCurve {
		float t0, v0, t1, v1;
		public static AnimationCurve Linear(float t0, float v0, float t1, float v1) {
			return new AnimationCurve { t0 = t0, v0 = v0, t1 = t1, v1 = v1 };
		}
		public float Evaluate(float time) {
			return time <= t0 || t1 == t0 ? v0 : time >= t1 ? v1 : v0 + (v1 - v0) * (time - t0) / (t1 - t0);
		}
	}

	public class RuntimeAnimatorController : Object { }

	public class AnimatorOverrideController : RuntimeAnimatorController {
		readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public AnimationClip this[string name] {
			get { AnimationClip c; return overrides.TryGetValue(name, out c) ? c : null; }
			set { overrides[name] = value; }
		}
	}

	// layer 0's state runs on the frame loop and sends its clip's events (a state plays the override clip of its name,
	// looping); other layers and weights are taken and dropped, as nothing reads them back
	public class Animator : Behaviour {
		string state;
		float time;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) {
			if (layer > 0) return;
			state = stateName;
			AnimationClip c = Clip();
			time = c == null ? 0 : Math.Max(0, normalizedTime) * c.length;
		}
		public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity) { Play(stateName, layer, normalizedTime); }
		AnimationClip Clip() { AnimatorOverrideController o = runtimeAnimatorController as AnimatorOverrideController; return o == null || state == null ? null : o[state]; }
		// each pass of the clip sends each event once, as SendMessage does (to every script on the object)
		internal void Advance(float dt) {
			AnimationClip c = Clip();
			float from = time;
			time += dt;
			if (c == null || c.events == null || c.length <= 0) return;
			for (float pass = (float)Math.Floor(from / c.length) * c.length; pass < time; pass += c.length)
				foreach (AnimationEvent e in c.events)
					if (pass + e.time >= from && pass + e.time < time)
						foreach (Component m in gameObject.components.ToArray()) {
							MethodInfo f = m is MonoBehaviour ? m.GetType().GetMethod(e.functionName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) : null;
							try { if (f != null) f.Invoke(m, BindingFlags.DoNotWrapExceptions, null, null, null); }
							catch (Exception ex) { UnityHost.Log(ex, m, e.functionName); }
						}
		}
		public void SetLayerWeight(int layerIndex, float weight) { }
		public void StopPlayback() { }
	}

	public sealed class AudioClip : Object {
		// stand-in: settable so scene builders can give clips a length
		public float length { get; set; }
	}

	// plays on the frame loop's real-time clock; one-shots are recorded (stand-in: readable by tests)
	public sealed class AudioSource : Behaviour {
		float startTime;
		bool playing;
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		public readonly List<AudioClip> oneShots = new List<AudioClip>();
		public void Play() { playing = clip != null; startTime = Time.realtimeSinceStartup; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { if (clip != null) oneShots.Add(clip); }
		public bool isPlaying { get { return playing && (loop || Time.realtimeSinceStartup - startTime < clip.length); } }
	}
}
