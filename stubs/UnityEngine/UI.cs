// Stand-in for the Unity engine's UI components: Graphic/Image/Text/Slider/... as data holders (nothing is drawn).
using UnityEngine.Events;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : MonoBehaviour
	{
		[SerializeField] private Color m_Color = Color.white;

		public Color color { get { return m_Color; } set { m_Color = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }

		[SerializeField] private Sprite m_Sprite;
		[SerializeField] private Type m_Type = Type.Simple;
		[SerializeField] private float m_FillAmount = 1f;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Type type { get { return m_Type; } set { m_Type = value; } }
		/// <summary>
		/// The value is stored unclamped here, whereas Unity clamps fillAmount to [0, 1].
		/// </summary>
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = value; } }
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] private string m_Text = "";
		[SerializeField] private int m_FontSize = 14;

		public string text { get { return m_Text; } set { m_Text = value; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
	}

	public class Selectable : MonoBehaviour
	{
		[SerializeField] private bool m_Interactable = true;

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
	}

	public class Button : Selectable
	{
		[System.Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
	}

	public class Slider : Selectable
	{
		[System.Serializable]
		public class SliderEvent : UnityEvent<float> { }

		[SerializeField] private float m_MinValue = 0f;
		[SerializeField] private float m_MaxValue = 1f;
		[SerializeField] private float m_Value;
		[SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

		// Clamped to [minValue, maxValue]; a change fires onValueChanged.
		public float value
		{
			get { return m_Value; }
			set
			{
				float v = value < m_MinValue ? m_MinValue : (value > m_MaxValue ? m_MaxValue : value);
				if (v == m_Value) return;
				m_Value = v;
				m_OnValueChanged.Invoke(v);
			}
		}

		public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
	}

	public class ScrollRect : MonoBehaviour
	{
		[SerializeField] private RectTransform m_Content;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		/// <summary>
		/// This is a plain stored value here. Unity computes it from the content and viewport
		/// bounds, and moves the content when it is set.
		/// </summary>
		public float verticalNormalizedPosition { get; set; }
	}

	public class CanvasScaler : MonoBehaviour { }

	public class ToggleGroup : MonoBehaviour { }
}
