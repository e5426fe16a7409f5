// Stands in for the Unity engine's immediate-mode GUILayout: nothing is drawn; each OnGUI pass records the controls it
// draws so the host can list them, type into a field (SetValue) and press a button (Press).
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIControl
	{
		public string kind; // label, textfield, toggle, button
		public string label;
		public string text;
		public override string ToString() => kind + " [" + label + "] " + text;
	}

	public sealed class GUILayoutOption { internal GUILayoutOption() { } }

	public static class GUILayout
	{
		public static List<GUIControl> controls = new List<GUIControl>();
		static List<GUIControl> pass = new List<GUIControl>();
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static readonly HashSet<string> presses = new HashSet<string>(), pressesNow = new HashSet<string>();
		static string lastLabel;

		// Host side
		public static void SetValue(string label, string text) => values[label] = text;
		public static void Press(string text) => presses.Add(text);
		internal static void BeginPass() { pass = new List<GUIControl>(); lastLabel = null; pressesNow.Clear(); pressesNow.UnionWith(presses); presses.Clear(); }
		internal static void EndPass() { controls = pass; pressesNow.Clear(); }

		static void Add(string kind, string label, string text) => pass.Add(new GUIControl { kind = kind, label = label, text = text });
		static string Take(string label, string current)
		{
			if (label != null && values.TryGetValue(label, out string v)) { values.Remove(label); return v; }
			return current;
		}

		public static void Label(string text, params GUILayoutOption[] options) { Add("label", text, text); lastLabel = text; }
		public static string TextField(string text, params GUILayoutOption[] options) { text = Take(lastLabel, text ?? ""); Add("textfield", lastLabel, text); return text; }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			value = Take(text, value ? "true" : "false") == "true";
			Add("toggle", text, value ? "true" : "false"); return value;
		}
		public static bool Button(string text, params GUILayoutOption[] options) { Add("button", text, text); return pressesNow.Remove(text); }

		public static void BeginVertical(string style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }

		static readonly GUILayoutOption option = new GUILayoutOption();
		public static GUILayoutOption Width(float w) => option;
		public static GUILayoutOption Height(float h) => option;
	}
}
