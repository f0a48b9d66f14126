// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene; Unity engine API): scenes are builders registered with Host.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { name = Host.activeScene };
		public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			if (!Host.HasScene(sceneName)) throw new System.ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
			Host.pendingScene = sceneName;
			return Host.pendingOp = new AsyncOperation();
		}
	}
}
