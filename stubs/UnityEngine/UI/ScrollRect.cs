// Stand-in for Unity's ScrollRect (Unity is not available here): the scroll directions and movement type, and the
// content that scrolls. There is no dragging here; the host scrolls through verticalNormalizedPosition, which moves
// the top-anchored content within the view as Unity does (1 shows the top, 0 the bottom).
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

		float hiddenHeight => content.rect.height - GetComponent<RectTransform>().rect.height;

		public float verticalNormalizedPosition
		{
			get => hiddenHeight <= 0 ? 1f : 1f - content.anchoredPosition.y / hiddenHeight;
			set
			{
				if (movementType != MovementType.Unrestricted) value = Mathf.Clamp01(value);
				content.anchoredPosition = new Vector2(content.anchoredPosition.x, (1f - value) * Mathf.Max(hiddenHeight, 0f));
			}
		}
	}
}
