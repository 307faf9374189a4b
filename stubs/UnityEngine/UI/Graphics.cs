// Stand-in for Unity's UI graphics (Graphic, Text, Image) and LayoutUtility: values kept, nothing drawn.
namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
		public float lineSpacing = 1f;
		public TextAnchor alignment;
		public bool resizeTextForBestFit;
	}

	public class Image : Graphic
	{
		public Sprite sprite;

		public void SetNativeSize()
		{
			if (sprite != null) rectTransform.sizeDelta = sprite.rect.size;
		}
	}

	public static class LayoutUtility
	{
		public static float GetPreferredWidth(RectTransform rect)
		{
			Text t = rect.GetComponent<Text>();
			// Estimates half the font size per character, while Unity measures the laid-out
			// glyphs.
			return t != null ? t.text.Length * t.fontSize * 0.5f : rect.sizeDelta.x;
		}
	}
}
