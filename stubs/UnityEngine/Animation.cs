// Unity engine stand-in: legacy Animation, Animator, curves, clips and audio; Animation and AudioSource record what is played, nothing moves or sounds.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class AnimationClip : Object {
		// stand-in: settable so scene builders can give clips a length
		public float length { get; set; }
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

	// Hermite interpolation between keys, as Unity evaluates curves; clamped outside the keys
	public struct Keyframe {
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	public class AnimationCurve {
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time)); }
		public static AnimationCurve Linear(float t0, float v0, float t1, float v1) {
			float s = t1 == t0 ? 0 : (v1 - v0) / (t1 - t0);
			return new AnimationCurve(new Keyframe(t0, v0, 0, s), new Keyframe(t1, v1, s, 0));
		}
		public float Evaluate(float time) {
			if (keys.Length == 0) return 0;
			if (time <= keys[0].time) return keys[0].value;
			Keyframe last = keys[keys.Length - 1];
			if (time >= last.time) return last.value;
			int i = 1;
			while (keys[i].time < time) i++;
			Keyframe a = keys[i - 1], b = keys[i];
			float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
			return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * a.outTangent * dt + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * b.inTangent * dt;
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

	// nothing reads the state back, so playing and weights are taken and dropped
	public class Animator : Behaviour {
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { }
		public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity) { }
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
