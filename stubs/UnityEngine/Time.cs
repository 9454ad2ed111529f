// Unity engine stand-in: Time, advanced by the host's frame loop only (never the wall clock).
namespace UnityEngine {
	public sealed class Time {
		static double time_, unscaled, levelLoad;

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		public static float time { get { return (float)time_; } }
		public static float unscaledTime { get { return (float)unscaled; } }
		public static float realtimeSinceStartup { get { return (float)unscaled; } }
		public static float timeSinceLevelLoad { get { return (float)(time_ - levelLoad); } }
		internal static double timeD { get { return time_; } }

		internal static void Advance(float dt) {
			frameCount++;
			unscaledDeltaTime = fixedDeltaTime = dt;
			deltaTime = dt * timeScale;
			time_ += deltaTime;
			unscaled += dt;
		}
		internal static void LevelLoaded() { levelLoad = time_; }
		internal static void Reset() {
			time_ = unscaled = levelLoad = 0;
			deltaTime = unscaledDeltaTime = 0;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
