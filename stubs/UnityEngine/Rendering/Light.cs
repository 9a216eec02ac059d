// Stand-in for UnityEngine.Light (Unity is not available here): it keeps its intensity; nothing is lit.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		[field: SerializeField] public float intensity { get; set; } = 1f;
	}
}
