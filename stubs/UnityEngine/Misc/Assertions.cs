// Stand-in for UnityEngine.Assertions (Unity is not available here): src names the namespace in a using directive but
// calls none of its methods, so the class is empty.
namespace UnityEngine.Assertions
{
	public static class Assert { }
}
