// Stand-in for Unity's UI: Button, Image, Text and ScrollRect, as plain holders of what the game sets.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = "";

		// About half the font size per character, for a 30-pixel font.
		public float preferredWidth
		{
			get { return text.Length * 15f; }
		}
	}

	public class Button : Behaviour { }

	public class ScrollRect : Behaviour
	{
		public RectTransform content;
	}
}
