// Stand-in for Unity's UI graphics (UnityEngine.UI; nothing is drawn): Graphic, Text, Image.
namespace UnityEngine.UI
{
	public abstract class Graphic : Behaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
		public FontStyle fontStyle;
		public TextAnchor alignment;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}
}
