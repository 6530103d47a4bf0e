// Stand-in for Unity's UI graphics (UnityEngine.UI; nothing is drawn): Graphic, Text, Image.
namespace UnityEngine.UI
{
	public abstract class Graphic : Behaviour
	{
		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}
}
