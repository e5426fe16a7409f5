using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The typed commands: what a finger, the back key and the eye would do on the device.
/// </summary>
static class Commands
{
	static float Num(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Words split on spaces; "double quotes" keep spaces inside one word.
	/// </summary>
	static List<string> Words(string line)
	{
		List<string> words = new List<string>();
		StringBuilder word = null;
		bool quoted = false;
		foreach (char ch in line)
		{
			if (ch == '"') { quoted = !quoted; if (word == null) word = new StringBuilder(); }
			else if (ch == ' ' && !quoted) { if (word != null) words.Add(word.ToString()); word = null; }
			else (word = word ?? new StringBuilder()).Append(ch);
		}
		if (word != null) words.Add(word.ToString());
		return words;
	}

	public static bool Run(string line)
	{
		List<string> w = Words(line);
		string rest = string.Join(" ", w.Skip(1));
		string after = string.Join(" ", w.Skip(2));
		switch (w[0])
		{
			case "wait": Program.Wait(Num(w[1])); break;
			case "click": Click(Find(rest), false); break;
			case "dblclick": Click(Find(rest), true); break;
			case "type":
			{
				GameObject go = Find(w[1]);
				UIInput input = go.GetComponentInChildren<UIInput>();
				input.value = after;
				input.Submit();
				break;
			}
			case "slide": Find(w[1]).GetComponentInChildren<UISlider>().value = Num(w[2]); break;
			case "tap": Tap(rest); break;
			case "swipe":
			{
				// A finger's swipe reaches EasyTouch as many small moves, and OrbitCam checks its
				// tilt limit before each one, so the delta goes out in steps of at most 10 pixels.
				float dx = Num(w[1]), dy = Num(w[2]);
				int steps = Math.Max(1, (int)Math.Ceiling(Math.Max(Math.Abs(dx), Math.Abs(dy)) / 10f));
				Gesture g = new Gesture();
				g.deltaPosition = new Vector2(dx / steps, dy / steps);
				UICamera.hoveredObject = null;
				EasyTouch.Raise("On_SwipeStart", g);
				for (int i = 0; i < steps; i++) EasyTouch.Raise("On_Swipe", g);
				EasyTouch.Raise("On_SwipeEnd", g);
				break;
			}
			case "pinch":
			{
				// A positive delta pinches in (zooms out), a negative one pinches out.
				float delta = Num(w[1]);
				Gesture g = new Gesture();
				g.deltaPinch = Math.Abs(delta);
				UICamera.hoveredObject = null;
				EasyTouch.Raise(delta >= 0 ? "On_PinchIn" : "On_PinchOut", g);
				EasyTouch.Raise("On_PinchEnd", g);
				break;
			}
			case "key": Engine.QueueKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break;
			case "screen": ShowScreen(); break;
			case "gui": Gui(); break;
			case "set":
			{
				// The label is the longest start of the rest that names a control, so labels with
				// spaces need no quotes; a label with no text after it empties its field.
				string label = w[1], text = after;
				foreach (GUIControl c in GUILayout.controls)
					if (!string.IsNullOrEmpty(c.label) && (rest == c.label || rest.StartsWith(c.label + " ")) && c.label.Length > label.Length)
					{
						label = c.label;
						text = rest.Substring(Math.Min(rest.Length, label.Length + 1));
					}
				GUILayout.SetValue(label, text);
				break;
			}
			case "press": GUILayout.Press(rest); break;
			default: return false;
		}
		return true;
	}

	public static string PathOf(GameObject go)
	{
		string path = go.name;
		for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
		return path;
	}

	static string Shown(GameObject go)
	{
		string path = PathOf(go);
		return path.StartsWith("Scene/Root2D/") ? path.Substring(13) : path.StartsWith("Scene/") ? path.Substring(6) : path;
	}

	static Window WindowOf(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			Window w = t.GetComponent<Window>();
			if (w != null) return w;
		}
		return null;
	}

	static int Depth(GameObject go)
	{
		Window w = WindowOf(go);
		return w == null ? 0 : w.panels[0].depth;
	}

	static List<GameObject> Active()
	{
		return Engine.objects.Where(go => go != null && go.activeInHierarchy).ToList();
	}

	/// <summary>
	/// The active objects at the path and the rows or buttons holding a label whose first line
	/// is that text; the topmost window wins, so a list row beats the map's tag of the same name.
	/// </summary>
	static GameObject Find(string path)
	{
		List<GameObject> active = Active();
		List<GameObject> found = active.Where(go => Matches(go, path.Split('/'))).ToList();
		foreach (GameObject go in active)
		{
			UILabel label = go.GetComponent<UILabel>();
			if (label == null || label.text == null || label.text.Split('\n')[0] != path) continue;
			Transform t = go.transform;
			while (t != null && t.GetComponent<BoxCollider>() == null) t = t.parent;
			found.Add(t != null ? t.gameObject : go);
		}
		if (found.Count == 0) throw new Exception("nothing active at " + path);
		return found.OrderByDescending(Depth).First();
	}

	/// <summary>
	/// The last part names the object; the parts before it name ancestors, in order, so
	/// "mnuImport/btnLink" finds "mnuImport/pnlLink/btnLink".
	/// </summary>
	static bool Matches(GameObject go, string[] parts)
	{
		if (go.name != parts[parts.Length - 1]) return false;
		int i = parts.Length - 2;
		for (Transform t = go.transform.parent; t != null && i >= 0; t = t.parent)
			if (t.name == parts[i]) i--;
		return i < 0;
	}

	/// <summary>
	/// A click as NGUI makes one: press, release, click, with the object under the finger. A
	/// switched-off collider takes no touch, and the touch blocker swallows touches meant for what
	/// lies under the topmost dialog, as the debug interstitial does for everything but itself.
	/// </summary>
	static void Click(GameObject go, bool twice)
	{
		BoxCollider collider = go.GetComponent<BoxCollider>();
		if (collider != null && !collider.enabled) throw new Exception(Shown(go) + " takes no touch now");
		UIWidget blocker = UIManager.me != null ? UIManager.me.touchBlocker : null;
		if (blocker != null && blocker.gameObject.activeInHierarchy && Depth(go) < blocker.depth)
			throw new Exception(Shown(go) + " is under the open dialog");
		// The debug interstitial covers the whole screen, above every window: while it shows,
		// only its own buttons take a touch.
		NativeAdsDebugInterstitial ad = NativeAdsDebugInterstitial.me;
		if (ad != null && ad.gameObject.activeInHierarchy && !PathOf(go).StartsWith(PathOf(ad.gameObject) + "/"))
			throw new Exception(Shown(go) + " is under the open dialog");
		UICamera.hoveredObject = go;
		for (int i = 0; i < (twice ? 2 : 1); i++)
		{
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
		if (twice) go.SendMessage("OnDoubleClick", SendMessageOptions.DontRequireReceiver);
		UICamera.hoveredObject = null;
	}

	/// <summary>
	/// Touches a 3-D body through the gesture events, or a tag through its button.
	/// </summary>
	static void Tap(string name)
	{
		List<GameObject> active = Active();
		GameObject body = active.FirstOrDefault(go => go.name == name && go.GetComponent<Body>() != null);
		if (body != null)
		{
			Gesture g = new Gesture();
			g.pickObject = body;
			UICamera.hoveredObject = null;
			EasyTouch.Raise("On_SimpleTap", g);
			return;
		}
		// A tag whose caption is hidden shows nothing to touch.
		TagItem tag = active.Select(go => go.GetComponent<TagItem>()).FirstOrDefault(t => t != null && (t.name == name || t.lblCaption.text == name)
			&& t.lblCaption.gameObject.activeInHierarchy);
		if (tag != null)
		{
			Click(tag.lblCaption.gameObject, false);
			return;
		}
		GameObject other = active.FirstOrDefault(go => go.GetComponent<TagItem>() == null
			&& (go.name == name || (go.GetComponent<UILabel>() != null && go.GetComponent<UILabel>().text == name)));
		if (other == null) throw new Exception("nothing to tap named " + name);
		Gesture gesture = new Gesture();
		gesture.pickObject = other;
		UICamera.hoveredObject = null;
		EasyTouch.Raise("On_SimpleTap", gesture);
	}

	static void Gui()
	{
		foreach (GUIControl c in GUILayout.controls)
			Console.WriteLine("  {0} \"{1}\"{2}", c.kind, c.label, c.kind == "textfield" || c.kind == "toggle" ? " = " + c.text : "");
	}

	/// <summary>
	/// What the screen shows: the open windows, the map's state, every visible text, tick box and
	/// slider.
	/// </summary>
	static void ShowScreen()
	{
		if (UIManager.me == null)
		{
			Gui();
			return;
		}
		Console.WriteLine("windows: " + string.Join(", ", UIManager.me.activePanels.Select(p => p.gameObject.name)));
		Console.WriteLine("state: {0}; system: {1}; target: {2}; speed: {3}; flight mode: {4}",
			GalaxyManager.state, GalaxyManager.currentSystem != null ? GalaxyManager.currentSystem.name : "-",
			OrbitCam.me.camDstObject != null ? OrbitCam.me.camDstObject.name : "-", SystemManager.simSpeed,
			UIManager.me.flightMode ? "on" : "off");
		Console.WriteLine("camera: distance {0:0.###} ({1:0.###} to {2:0.###}), angles {3:0.#} {4:0.#}",
			OrbitCam.me.dist, OrbitCam.me.minDist, OrbitCam.me.maxDist, OrbitCam.me.targetAngleX, OrbitCam.me.targetAngleY);
		List<GameObject> active = Active();
		foreach (GameObject go in active)
		{
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && !string.IsNullOrEmpty(label.text) && label.finalAlpha > 0.01f)
				Console.WriteLine("  {0}: {1}", Shown(go), label.text.Replace("\n", " | "));
			// A tick box and a slider show their state rather than a text; a scroll bar is no setting.
			CheckItem check = go.GetComponent<CheckItem>();
			if (check != null) Console.WriteLine("  {0}: [{1}]", Shown(go), check.isChecked ? "x" : " ");
			UISlider slider = go.GetComponent<UISlider>();
			if (slider != null && !(slider is UIScrollBar)) Console.WriteLine("  {0}: {1:0.00}", Shown(go), slider.value);
		}
		Console.WriteLine("buttons: " + string.Join(" ", active.Where(go => go.GetComponent<StandardButton>() != null || go.GetComponent<UIButton>() != null).Select(Shown)));
	}
}
