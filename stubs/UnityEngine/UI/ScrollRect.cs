// Stand-in for Unity's ScrollRect (Unity is not available here): the scroll directions and movement type, and the
// content that scrolls. There is no dragging here.
namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : EventSystems.UIBehaviour
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }

		[field: SerializeField] public RectTransform content { get; set; }
		[field: SerializeField] public bool horizontal { get; set; } = true;
		[field: SerializeField] public bool vertical { get; set; } = true;
		[field: SerializeField] public MovementType movementType { get; set; } = MovementType.Elastic;
	}
}
