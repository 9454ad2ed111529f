// Unity engine stand-in: legacy Animation, Animator, curves, clips and audio; Animation and AudioSource record what is played, nothing moves or sounds.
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
