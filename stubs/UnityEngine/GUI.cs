// Stand-in for the Unity engine's immediate GUI (UnityEngine): nothing is drawn. Each frame's
// textures, labels, buttons and windows are recorded with their rects as that frame's screen, and a
// button returns true on the frame the mouse is released inside it (GUI y runs down from the top).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	[Serializable]
	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	[Serializable]
	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUILayoutOption
	{
		internal float width, height;
	}

	// One thing a frame's GUI drew: kind is texture, label, button or window.
	public class GUIRecord
	{
		public string kind, text;
		public Rect rect;
		public Color color;
		public int fontSize;
		public override string ToString() => $"{kind} \"{text}\" {rect}" + (kind == "label" ? $" size {fontSize} {color}" : kind == "button" ? "" : $" {color}");
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static Color color = Color.white;
		public static int depth;
		public static List<GUIRecord> screen = new List<GUIRecord>();
		internal static float layoutX, layoutY;

		internal static void Begin()
		{
			screen = new List<GUIRecord>();
			color = Color.white;
		}

		internal static void Record(string kind, Rect rect, string text, Color color, int fontSize = 0) =>
			screen.Add(new GUIRecord { kind = kind, rect = rect, text = text, color = color, fontSize = fontSize });

		public static void DrawTexture(Rect position, Texture image) => Record("texture", position, image?.name, color);
		public static void Label(Rect position, string text, GUIStyle style) => Record("label", position, text, style.normal.textColor, style.fontSize);

		public static bool Button(Rect position, string text)
		{
			Record("button", position, text, color);
			Vector3 m = Input.mousePosition;
			return Input.GetMouseButtonUp(0) && position.Contains(new Vector2(m.x, Screen.height - m.y));
		}

		public static void DragWindow() { }
	}

	// Windows lay their buttons out left to right.
	public static class GUILayout
	{
		public static Rect Window(int id, Rect clientRect, GUI.WindowFunction func, string text)
		{
			GUI.Record("window", clientRect, text, GUI.color);
			GUI.layoutX = clientRect.x + 8;
			GUI.layoutY = clientRect.y + 20;
			func(id);
			return clientRect;
		}

		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static GUILayoutOption Width(float width) => new GUILayoutOption { width = width };
		public static GUILayoutOption Height(float height) => new GUILayoutOption { height = height };

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			float w = options.Select(o => o.width).DefaultIfEmpty().Max(), h = options.Select(o => o.height).DefaultIfEmpty().Max();
			var rect = new Rect(GUI.layoutX, GUI.layoutY, w > 0 ? w : 100, h > 0 ? h : 20);
			GUI.layoutX += rect.width + 4;
			return GUI.Button(rect, text);
		}
	}
}
