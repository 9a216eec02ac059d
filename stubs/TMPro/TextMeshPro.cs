// Stand-in for TextMesh Pro (not available here): TextMeshProUGUI keeps its text, font asset and size. Without font
// metrics, GetPreferredValues measures the text with fixed advances: half an em for a narrow character, a full em for
// a wide one and for each <sprite> tag; other rich-text tags take no room.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_FontAsset : ScriptableObject { }

	public class TextMeshProUGUI : Graphic
	{
		[field: SerializeField] public string text { get; set; } = "";
		[field: SerializeField] public TMP_FontAsset font { get; set; }
		[field: SerializeField] public float fontSize { get; set; } = 36f;

		public void SetText(string sourceText) => text = sourceText;

		public Vector2 GetPreferredValues()
		{
			string plain = Regex.Replace(Regex.Replace(text ?? "", "<sprite[^>]*>", "\u3000"), "<[^>]*>", "");
			var lines = plain.Split('\n');
			float width = 0f;
			foreach (var line in lines)
			{
				float w = 0f;
				foreach (char c in line) w += c >= '\u1100' ? 1f : 0.5f;
				width = Mathf.Max(width, w * fontSize);
			}
			return new Vector2(width, lines.Length * fontSize);
		}
	}
}
