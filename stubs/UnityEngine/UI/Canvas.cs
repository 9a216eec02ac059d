// Stand-in for Unity's Canvas, CanvasGroup, CanvasScaler and GraphicRaycaster (Unity is not available here): they
// keep the settings they are given; nothing is drawn. CanvasGroup's alpha stays within 0 to 1, as in Unity.
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay }

	public sealed class Canvas : Behaviour
	{
		[field: SerializeField] public RenderMode renderMode { get; set; }
		[field: SerializeField] public int sortingOrder { get; set; }
	}

	public sealed class CanvasGroup : Behaviour
	{
		[SerializeField] float m_Alpha = 1f;
		public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
	}
}

namespace UnityEngine.UI
{
	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ScaleWithScreenSize }
		public enum ScreenMatchMode { MatchWidthOrHeight }
		[field: SerializeField] public ScaleMode uiScaleMode { get; set; }
		[field: SerializeField] public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
		[field: SerializeField] public ScreenMatchMode screenMatchMode { get; set; }
		[field: SerializeField] public float matchWidthOrHeight { get; set; }
		[field: SerializeField] public float referencePixelsPerUnit { get; set; } = 100f;
	}

	public class GraphicRaycaster : UIBehaviour
	{
		[field: SerializeField] public bool ignoreReversedGraphics { get; set; } = true;
	}
}
