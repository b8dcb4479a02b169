// Stand-in for the Unity engine, written for this project: IMGUI. What OnGUI draws is recorded for the frame
// (GUI.Drawn); a GUI.Button returns true in the frame after the host clicked its label (GUI.Click).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		static readonly HashSet<string> clicks = new HashSet<string>();
		static List<string> current = new List<string>();
		/// <summary>The labels drawn (buttons, boxes, labels) by the last frame's OnGUI calls.</summary>
		public static List<string> Drawn { get; private set; } = new List<string>();
		/// <summary>The host clicks the button with that label: the next GUI.Button drawn with it returns true.</summary>
		public static void Click(string label) { clicks.Add(label); }
		internal static void BeginFrame() { current = new List<string>(); }
		internal static void EndFrame() { Drawn = current; }
		internal static void Reset() { clicks.Clear(); current = new List<string>(); Drawn = new List<string>(); skin = null; }

		public static GUISkin skin { get; set; }
		public static int depth { get; set; }
		public static Color color { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;

		/// <summary>
		/// The position is ignored, and the first button drawn with a clicked label uses up the
		/// click, unlike Unity, which tests the mouse against the rectangle.
		/// </summary>
		public static bool Button(Rect position, string text) { current.Add(text); return clicks.Remove(text); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }
		public static bool Button(Rect position, GUIContent content) { return Button(position, content.text); }
		public static bool Button(Rect position, Texture image) { return Button(position, image?.name ?? ""); }
		public static void Box(Rect position, string text) { current.Add(text); }
		public static void Box(Rect position, GUIContent content) { current.Add(content.text); }
		public static void Box(Rect position, string text, GUIStyle style) { current.Add(text); }
		public static void Label(Rect position, string text) { current.Add(text); }
		public static void Label(Rect position, GUIContent content) { current.Add(content.text); }
		public static void Label(Rect position, string text, GUIStyle style) { current.Add(text); }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class GUIUtility
	{
		/// <summary>
		/// Returns the point unchanged, unlike Unity, which applies the GUI matrix.
		/// </summary>
		public static Vector2 ScreenToGUIPoint(Vector2 screenPoint) { return screenPoint; }
	}

	public class GUIContent
	{
		public GUIContent() { text = ""; }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
		public string text { get; set; }
		public Texture image { get; set; }
		public string tooltip { get; set; }
	}

	public class GUIStyle
	{
		public GUIStyle() { }
		/// <summary>
		/// Copies only name and fontSize, unlike Unity's copy constructor, which copies every
		/// setting of the other style.
		/// </summary>
		public GUIStyle(GUIStyle other) { name = other.name; fontSize = other.fontSize; }
		public string name { get; set; } = "";
		public int fontSize { get; set; } = 12;
		public FontStyle fontStyle { get; set; }
		public Font font { get; set; }
		/// <summary>A plain measure: 7 pixels a character of the longest line, fontSize+4 a line.</summary>
		public Vector2 CalcSize(GUIContent content)
		{
			string[] lines = (content.text ?? "").Split('\n');
			int longest = 0;
			foreach (string l in lines) if (l.Length > longest) longest = l.Length;
			return new Vector2(longest * 7 + 8, lines.Length * (fontSize + 4));
		}
	}

	public class GUISkin : ScriptableObject
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();
		public GUIStyle box { get { return GetStyle("Box"); } }
		public GUIStyle button { get { return GetStyle("Button"); } }
		public GUIStyle label { get { return GetStyle("Label"); } }
		public GUIStyle GetStyle(string styleName)
		{
			if (!styles.TryGetValue(styleName, out var s)) styles[styleName] = s = new GUIStyle { name = styleName };
			return s;
		}
	}

	public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8 }
	[System.Flags] public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4, Command = 8, Numeric = 16, CapsLock = 32, FunctionKey = 64 }
	/// <summary>The current IMGUI event: its modifiers follow the keys the host holds down.</summary>
	public class Event
	{
		/// <summary>
		/// Each access builds a new Repaint event with no key, unlike Unity, which gives the event
		/// being processed.
		/// </summary>
		public static Event current { get { return new Event(); } }
		public EventType type { get; set; } = EventType.Repaint;
		public KeyCode keyCode { get; set; }
		public EventModifiers modifiers
		{
			get
			{
				EventModifiers m = EventModifiers.None;
				if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) m |= EventModifiers.Shift;
				if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) m |= EventModifiers.Control;
				if (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt)) m |= EventModifiers.Alt;
				return m;
			}
		}
		public bool shift { get { return (modifiers & EventModifiers.Shift) != 0; } }
		public bool control { get { return (modifiers & EventModifiers.Control) != 0; } }
		public bool alt { get { return (modifiers & EventModifiers.Alt) != 0; } }
	}
}
