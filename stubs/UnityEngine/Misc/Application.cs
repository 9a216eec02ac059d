// Stand-in for the parts of UnityEngine's Application and QualitySettings beyond the core (Unity is not available
// here): the frame-rate settings are kept (every frame is still 1/60 s), and OpenURL prints the URL.
namespace UnityEngine
{
	public static partial class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		public static void OpenURL(string url) => Debug.Log("[OpenURL] " + url);
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}
}
