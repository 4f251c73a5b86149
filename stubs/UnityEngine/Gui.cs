// Stands in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin) and Gizmos: they draw nothing;
// a button reports a click only when the host asked for one with GUI.ClickLabel.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GUIStyle
	{
		public TextAnchor alignment;
		public float fixedHeight;
		public float fixedWidth;
		public int fontSize;
		public bool wordWrap;

		public GUIStyle() { }
		public GUIStyle(GUIStyle other) {
			alignment = other.alignment;
			fixedHeight = other.fixedHeight;
			fixedWidth = other.fixedWidth;
			fontSize = other.fontSize;
			wordWrap = other.wordWrap;
		}
	}

	public class GUISkin
	{
		public GUIStyle box = new GUIStyle();
		public GUIStyle horizontalScrollbar = new GUIStyle();
		public GUIStyle verticalScrollbar = new GUIStyle();
	}

	public sealed class GUILayoutOption
	{
		internal GUILayoutOption() { }
	}

	public static class GUI
	{
		static readonly List<string> s_Clicks = new List<string>();
		// The GUILayout labels drawn since the outermost layout group of this OnGUI pass began.
		static readonly List<string> s_Sections = new List<string>();
		// The buttons drawn in this OnGUI pass: each label, its heading (the last label drawn in an outer
		// group), then the sections it was drawn in; and the depth of each section label.
		static readonly List<string[]> s_Buttons = new List<string[]>();
		static readonly List<int> s_SectionDepths = new List<int>();
		static int s_Depth;

		public static GUISkin skin = new GUISkin();

		// Host hook: the next Button (or SelectionGrid entry) whose text matches label reports one click.
		// Line breaks and runs of spaces in the text count as one space. "SECTION/LABEL" matches only a
		// button drawn after the GUILayout label SECTION in the same pass (for a label two sections share).
		// False, and nothing clicked, when the last pass drew no such button.
		public static bool ClickLabel(string label) {
			string plain = Plain(label);
			if (!s_Buttons.Any(b => b[0] == plain || b.Skip(2).Any(section => section + "/" + b[0] == plain)))
				return false;
			s_Clicks.Add(plain);
			return true;
		}

		// Host hook: the labels of the buttons the last pass drew, "SECTION/LABEL" where two share a label.
		public static IEnumerable<string> ButtonLabels() {
			return s_Buttons.Select(b => b[1] != null && s_Buttons.Count(o => o[0] == b[0]) > 1 ? b[1] + "/" + b[0] : b[0]);
		}

		internal static void BeginPass() {
			s_Buttons.Clear();
		}

		internal static bool Clicked(string text) {
			int heading = s_SectionDepths.FindLastIndex(depth => depth < s_Depth);
			s_Buttons.Add(new[] { Plain(text), heading < 0 ? null : s_Sections[heading] }.Concat(s_Sections).ToArray());
			if (s_Clicks.Remove(Plain(text)))
				return true;
			foreach (string section in s_Sections)
				if (s_Clicks.Remove(section + "/" + Plain(text)))
					return true;
			return false;
		}

		internal static void LabelDrawn(string text) {
			s_Sections.Add(Plain(text));
			s_SectionDepths.Add(s_Depth);
		}

		internal static void BeginGroup() {
			if (s_Depth++ == 0) {
				s_Sections.Clear();
				s_SectionDepths.Clear();
			}
		}

		internal static void EndGroup() {
			if (s_Depth > 0)
				s_Depth--;
		}

		static string Plain(string text) {
			return string.Join(" ", (text ?? "").Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries));
		}

		public static void Label(Rect position, string text) { }
		public static bool Button(Rect position, string text) { return Clicked(text); }
	}

	public static class GUILayout
	{
		static readonly GUILayoutOption s_Option = new GUILayoutOption();

		public static GUILayoutOption Width(float width) { return s_Option; }
		public static GUILayoutOption Height(float height) { return s_Option; }
		public static GUILayoutOption MinHeight(float minHeight) { return s_Option; }
		public static GUILayoutOption MaxWidth(float maxWidth) { return s_Option; }

		public static void BeginHorizontal(params GUILayoutOption[] options) { GUI.BeginGroup(); }
		public static void EndHorizontal() { GUI.EndGroup(); }
		public static void BeginVertical(params GUILayoutOption[] options) { GUI.BeginGroup(); }
		public static void EndVertical() { GUI.EndGroup(); }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options) {
			GUI.BeginGroup();
			return scrollPosition;
		}
		public static void EndScrollView() { GUI.EndGroup(); }
		public static void Space(float pixels) { }

		public static void Label(string text, params GUILayoutOption[] options) { GUI.LabelDrawn(text); }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(text); }
		public static string TextField(string text, params GUILayoutOption[] options) { return text; }

		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) {
			for (int i = 0; i < texts.Length; i++) {
				if (GUI.Clicked(texts[i]))
					return i;
			}
			return selected;
		}
	}

	public static class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}
}
