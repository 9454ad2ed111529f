// Unity engine stand-in: Time, advanced by the host's frame loop only (never the wall clock).
namespace UnityEngine {
	public sealed class Time {
		static double time_, unscaled;

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		public static float time { get { return (float)time_; } }
		public static float realtimeSinceStartup { get { return (float)unscaled; } }
		internal static double timeD { get { return time_; } }

		internal static void Advance(float dt) {
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time_ += deltaTime;
			unscaled += dt;
		}
		internal static void Reset() {
			time_ = unscaled = 0;
			deltaTime = unscaledDeltaTime = 0;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
