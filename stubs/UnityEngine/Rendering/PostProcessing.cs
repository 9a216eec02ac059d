// Stand-in for the post-processing stack's PostProcessingBehaviour (Unity is not available here): only its enabled
// flag matters; no effect is drawn.
namespace UnityEngine.PostProcessing
{
	public class PostProcessingBehaviour : MonoBehaviour { }
}
