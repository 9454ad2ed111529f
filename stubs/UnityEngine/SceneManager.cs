// Unity engine stand-in: SceneManager, loading the scenes registered with UnityHost.RegisterScene.
namespace UnityEngine.SceneManagement {
	public class SceneManager {
		public static void LoadScene(string sceneName) { UnityHost.LoadScene(sceneName); }
	}
}
