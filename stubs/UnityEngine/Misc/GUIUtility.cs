// Stand-in for UnityEngine.GUIUtility (Unity is not available here): the system clipboard is a string kept in memory.
namespace UnityEngine
{
	public static class GUIUtility
	{
		public static string systemCopyBuffer { get; set; } = "";
	}
}
