// Stand-in for Unity's UI graphics (Unity is not available here): UIBehaviour, Graphic, VertexHelper, Image, RawImage
// and Text keep what they are given (colour, sprite, texture, text); nothing is drawn.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : EventSystems.UIBehaviour
	{
		[field: SerializeField] public Color color { get; set; } = Color.white;
		[field: SerializeField] public bool raycastTarget { get; set; } = true;
		public RectTransform rectTransform => GetComponent<RectTransform>();

		/// <summary>Fills the mesh this graphic would draw; this stand-in draws nothing.</summary>
		protected virtual void OnPopulateMesh(VertexHelper vh) => vh.Clear();
	}

	public class VertexHelper
	{
		readonly List<Vector3> positions = new List<Vector3>();
		readonly List<int> indices = new List<int>();
		public void Clear() { positions.Clear(); indices.Clear(); }
	}

	public class Image : Graphic
	{
		[field: SerializeField] public Sprite sprite { get; set; }
	}

	public class RawImage : Graphic
	{
		[field: SerializeField] public Texture texture { get; set; }
	}

	public class Text : Graphic
	{
		[field: SerializeField] public string text { get; set; } = "";
		[field: SerializeField] public Font font { get; set; }
		[field: SerializeField] public TextAnchor alignment { get; set; }
		[field: SerializeField] public int fontSize { get; set; } = 14;
	}
}
