// Stand-in for Unity's scene manager: there are no scene files, so loading a scene only tells its
// name to those who listen.
using System;

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}

	public enum LoadSceneMode {
		Single,
		Additive
	}

	public static class SceneManager {
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static void LoadScene(string sceneName) {
			sceneLoaded?.Invoke(new Scene { name = sceneName }, LoadSceneMode.Single);
		}
	}
}
