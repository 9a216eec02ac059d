// Stand-in for UnityEngine.SceneManagement (Unity is not available here): a scene's objects come from the builder
// the host registered under its name; loads and unloads happen at the end of the frame.
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public partial struct Scene
	{
		readonly int handle;
		public string name { get; }
		internal Scene(int handle, string name) { this.handle = handle; this.name = name; }
		public bool IsValid() => name != null;
		public GameObject[] GetRootGameObjects() => Engine.RootsOf(this);
		public static bool operator ==(Scene a, Scene b) => a.handle == b.handle && a.name == b.name;
		public static bool operator !=(Scene a, Scene b) => !(a == b);
		public override bool Equals(object o) => o is Scene s && s == this;
		public override int GetHashCode() => handle;
	}

	public static partial class SceneManager
	{
		public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
		public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.QueueScene(sceneName, mode == LoadSceneMode.Additive, false);
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Engine.QueueScene(sceneName, mode == LoadSceneMode.Additive, false);
		public static AsyncOperation UnloadSceneAsync(string sceneName) => Engine.QueueScene(sceneName, false, true);
		public static Scene GetSceneByName(string name) => Engine.loadedScenes.FirstOrDefault(s => s.name == name);
		public static Scene GetActiveScene() => Engine.activeScene;
	}
}
