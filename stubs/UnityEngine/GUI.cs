// Engine stand-in: the GUI layer. GUIText and GUITexture keep their state and are placed on the
// screen from the transform's viewport position plus pixel offset or inset, as the engine does;
// nothing is drawn. GUI.TextField returns what the host typed into the open text field.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class GUIElement : Behaviour
	{
		public virtual Rect GetScreenRect() => new Rect(transform.position.x * Screen.width, transform.position.y * Screen.height, 0, 0);
		public bool HitTest(Vector3 p) => GetScreenRect().Contains(p);
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
		public override Rect GetScreenRect() => new Rect(transform.position.x * Screen.width + pixelInset.x, transform.position.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
		public FontStyle fontStyle;
		public Font font;
		public Material material = new Material();
		public Vector2 pixelOffset;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public float lineSpacing = 1f;
		public bool richText;
		// A text of n lines is about n × fontSize high and 0.5 × fontSize per character wide.
		public override Rect GetScreenRect()
		{
			string[] lines = (text ?? "").Split('\n');
			float size = fontSize > 0 ? fontSize : 16, w = 0;
			foreach (string l in lines) w = Mathf.Max(w, l.Length * size * 0.5f);
			return new Rect(transform.position.x * Screen.width + pixelOffset.x, transform.position.y * Screen.height + pixelOffset.y, w, lines.Length * size);
		}
	}

	public class GUIStyle
	{
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle() { }
		/// <summary>
		/// The copy keeps a fresh default normal state instead of the source's, whereas Unity's
		/// copy constructor copies every setting, normal included.
		/// </summary>
		public GUIStyle(GUIStyle other) { fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap; font = other.font; }
	}
	public class GUIStyleState { public Color textColor = Color.white; public Texture2D background; }

	public class GUISkin : Object
	{
		public GUIStyle textField = new GUIStyle(), label = new GUIStyle(), box = new GUIStyle(), button = new GUIStyle(), textArea = new GUIStyle();
		public Font font;
	}

	public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout, Used }

	public class Event
	{
		public EventType type = EventType.Repaint;
		public KeyCode keyCode;
		public char character;
		public Vector2 mousePosition;
		public static Event current { get; internal set; } = new Event();
		public void Use() { type = EventType.Used; }
	}

	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
		public static int depth;
		public static bool enabled = true;
		static string focused = "", nextName = "";
		static readonly Queue<string> typed = new Queue<string>();
		static readonly Queue<Event> events = new Queue<Event>();

		// The host types into the open text field, or sends a key event to OnGUI.
		public static void Type(string text) => typed.Enqueue(text);
		public static void KeyEvent(KeyCode k, EventType t) => events.Enqueue(new Event { keyCode = k, type = t });
		/// <summary>
		/// OnGUI runs once per frame, with at most one queued event, or a Repaint event when none
		/// is queued; Unity calls OnGUI several times a frame, once for each Layout, Repaint and
		/// input event.
		/// </summary>
		internal static void BeginFrame() { Event.current = events.Count > 0 ? events.Dequeue() : new Event(); }
		internal static void Reset() { typed.Clear(); events.Clear(); focused = nextName = ""; }

		public static string TextField(Rect r, string text) => TextField(r, text, int.MaxValue);
		public static string TextField(Rect r, string text, int maxLength) => TextField(r, text, maxLength, skin.textField);
		public static string TextField(Rect r, string text, GUIStyle style) => TextField(r, text, int.MaxValue, style);
		public static string TextField(Rect r, string text, int maxLength, GUIStyle style)
		{
			// Any field drawn after SetNextControlName takes focus at once, and the next typed
			// string goes to whichever text field is drawn first, focused or not; in Unity focus
			// follows clicks or FocusControl, and only the focused field receives typing.
			if (nextName != "") focused = nextName;
			nextName = "";
			if (typed.Count == 0) return text;
			string t = typed.Dequeue();
			return t.Length > maxLength ? t.Substring(0, maxLength) : t;
		}
		public static void SetNextControlName(string name) => nextName = name;
		public static string GetNameOfFocusedControl() => focused;
		public static void FocusControl(string name) => focused = name ?? "";
		public static void Label(Rect r, string text) { }
		public static void Label(Rect r, string text, GUIStyle s) { }
		public static void Box(Rect r, string text) { }
		/// <summary>
		/// Always false, since no click ever reaches a button here, whereas Unity returns true in
		/// the frame the button is clicked.
		/// </summary>
		public static bool Button(Rect r, string text) => false;
		public static void DrawTexture(Rect r, Texture t) { }
	}
}
