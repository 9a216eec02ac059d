// Stand-in for Unity's Selectable, Button and InputField (Unity is not available here). No pointer or keyboard
// reaches them here, so each has one public method for the host: Button.Press() is a tap, InputField.TypeText()
// fills the field and ends editing. Both act only while the control is interactable, enabled and active.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Selectable : EventSystems.UIBehaviour
	{
		[field: SerializeField] public bool interactable { get; set; } = true;
		[SerializeField] Image m_Image;

		/// <summary>The target graphic; when none was set, the Image on the same object (as Unity's editor sets it).</summary>
		public Image image
		{
			get { if (m_Image == null) m_Image = GetComponent<Image>(); return m_Image; }
			set => m_Image = value;
		}

		protected bool CanAct() => interactable && isActiveAndEnabled;
	}

	public class Button : Selectable
	{
		[System.Serializable] public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick => m_OnClick;

		/// <summary>Host: a tap on the button. Runs onClick and returns true when the button can be pressed.</summary>
		public bool Press()
		{
			if (!CanAct()) return false;
			m_OnClick.Invoke();
			return true;
		}
	}

	public class InputField : Selectable
	{
		public enum ContentType { Standard }
		public enum LineType { SingleLine }
		[System.Serializable] public class SubmitEvent : UnityEvent<string> { }

		[SerializeField] string m_Text = "";
		[field: SerializeField] public Graphic placeholder { get; set; }
		[field: SerializeField] public ContentType contentType { get; set; }
		[field: SerializeField] public LineType lineType { get; set; }
		[field: SerializeField] public int characterLimit { get; set; }
		[SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
		public SubmitEvent onEndEdit => m_OnEndEdit;

		/// <summary>A single line drops line breaks; a limit above 0 cuts the text to that many characters.</summary>
		public string text
		{
			get => m_Text;
			set
			{
				value ??= "";
				if (lineType == LineType.SingleLine) value = value.Replace("\r", "").Replace("\n", "");
				m_Text = characterLimit > 0 && value.Length > characterLimit ? value.Substring(0, characterLimit) : value;
			}
		}

		/// <summary>Host: the player types this text and leaves the field. Returns false when the field cannot be edited.</summary>
		public bool TypeText(string typed)
		{
			if (!CanAct()) return false;
			text = typed;
			m_OnEndEdit.Invoke(m_Text);
			return true;
		}
	}
}
