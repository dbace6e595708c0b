// Stand-in for UnityEngine.SceneManagement and AsyncOperation: a load ends the frame by destroying every object not
// kept by DontDestroyOnLoad, then the host builds the named scene (EngineHost.SceneBuilder).
using System;

namespace UnityEngine
{
	public enum ThreadPriority { BelowNormal = 1, High = 4 }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public int priority { get; set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex => Array.IndexOf(EngineHost.BuildScenes, name);
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { name = Runtime.activeScene };
		public static void LoadScene(string sceneName) => Runtime.RequestScene(sceneName, null);
		public static void LoadScene(int sceneBuildIndex) => LoadScene(EngineHost.BuildScenes[sceneBuildIndex]);
		public static AsyncOperation LoadSceneAsync(string sceneName) { var op = new AsyncOperation(); Runtime.RequestScene(sceneName, op); return op; }
	}
}
