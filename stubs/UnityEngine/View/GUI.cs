// Stand-in for Unity's immediate-mode GUI: nothing is drawn; each call is recorded for the host
// in StandIn.Drawn, and the buttons hit-test the mouse (GUI y runs down from the top).
namespace UnityEngine
{
	public static class GUI
	{
		public static void Box(Rect position, string text) { Draw("Box", text); }

		public static void Label(Rect position, string text) { Draw("Label", text); }

		// True on the frame mouse button 0 goes down inside the rect.
		public static bool Button(Rect position, string text) { return Press("Button", text, position); }

		// True on every frame mouse button 0 is held inside the rect.
		public static bool RepeatButton(Rect position, Texture image, GUIStyle style) { return Hold("RepeatButton", Name(image), position); }

		static string Name(Texture image)
		{
			return image != null ? image.name : "";
		}

		static void Draw(string kind, string content)
		{
			StandIn.Drawn.Add(kind + ": " + content);
		}

		static bool MouseIn(Rect position)
		{
			Vector3 m = Input.mousePosition;
			return position.Contains(new Vector2(m.x, Screen.height - m.y));
		}

		static bool Press(string kind, string content, Rect position)
		{
			Draw(kind, content);
			return Input.GetMouseButtonDown(0) && MouseIn(position);
		}

		static bool Hold(string kind, string content, Rect position)
		{
			Draw(kind, content);
			return Input.GetMouseButton(0) && MouseIn(position);
		}
	}

	public class GUIStyle
	{
	}
}
