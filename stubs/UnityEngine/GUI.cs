// Stand-in of the game engine's immediate-mode GUI (UnityEngine), which can't be had here: each
// call records one line of text on the frame's screen, and a button, toggle or grid cell returns
// the click typed for this frame. Only the types and members the scripts call.
using System.Linq;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperRight, LowerCenter }

	public enum ScaleMode { ScaleAndCrop }

	public class GUILayoutOption { }

	public class RectOffset
	{
		public int top, bottom;
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
		public RectOffset margin = new RectOffset(), padding = new RectOffset();
		public bool wordWrap;
		public TextAnchor alignment;
		public float fixedHeight;
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static int depth;
		public static Color color;
		public static Matrix4x4 matrix;

		/// <summary>Records a line; true when it is the control the typed click names.</summary>
		internal static bool Draw(string line, string text = null)
		{
			Engine.drawing.Add(line);
			return text != null && Clicked(text);
		}

		/// <summary>True, once, when the typed click names this text, spaces at its ends aside.</summary>
		internal static bool Clicked(string text)
		{
			if (Engine.click != text.Trim()) return false;
			Engine.click = null;
			return true;
		}

		internal static string At(Rect r) { return " (" + r.x + ", " + r.y + ", " + r.width + ", " + r.height + ")"; }

		public static void Label(Rect position, string text, GUIStyle style = null) { Draw("label " + text.Replace("\n", " ") + At(position)); }

		public static bool Button(Rect position, string text) { return Draw("button " + text + At(position), text); }

		public static void Box(Rect position, string text) { Draw("box " + text + At(position)); }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.ScaleAndCrop, bool alphaBlend = true)
		{
			Draw("texture " + image.name + At(position));
		}

		public static void BeginGroup(Rect position) { }

		public static void EndGroup() { }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return null; }

		public static GUILayoutOption Height(float height) { return null; }

		public static void BeginArea(Rect area) { }

		public static void EndArea() { }

		public static void BeginHorizontal(params GUILayoutOption[] options) { }

		public static void EndHorizontal() { }

		public static void BeginVertical(params GUILayoutOption[] options) { }

		public static void EndVertical() { }

		public static void Space(float pixels) { }

		public static void Label(string text, params GUILayoutOption[] options) { GUI.Draw("label " + text); }

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Draw("label " + text); }

		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Draw("button " + text, text); }

		public static bool Button(Texture image, params GUILayoutOption[] options) { return GUI.Draw("button " + image.name, image.name); }

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			return GUI.Draw("toggle [" + (value ? "x" : " ") + "]" + text, text) != value;
		}

		public static string TextField(string text, int maxLength, params GUILayoutOption[] options)
		{
			if (Engine.typed != null) text = Engine.typed.Length > maxLength ? Engine.typed.Substring(0, maxLength) : Engine.typed;
			Engine.typed = null;
			GUI.Draw("field [" + text + "]");
			return text;
		}

		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
		{
			int clicked = System.Array.FindIndex(texts, GUI.Clicked);
			if (clicked >= 0) selected = clicked;
			GUI.Draw("grid " + string.Join(" ", texts.Select((t, i) => i == selected ? "[" + t + "]" : t)));
			return selected;
		}

		public static Rect Window(int id, Rect position, GUI.WindowFunction function, string text)
		{
			GUI.Draw("window" + GUI.At(position));
			function(id);
			return position;
		}
	}

	public static class GUIUtility
	{
		/// <summary>Nothing is rendered here, so the rotation has nothing to turn.</summary>
		public static void RotateAroundPivot(float angle, Vector2 pivot) { }
	}
}
