/*
 * Drives the app's windows end to end through AppRun scripts and checks both the printed
 * transcript and the PlayerPrefs.txt file the run leaves in its data folder, then tests the window
 * stack, settings storage and message dialog directly against Unity objects. Job tests often split
 * the transcript on "> screen" or on a command's echo to inspect one dump at a time, and a second
 * RunIn on the same folder checks what a restart keeps. The rule tests build a small scene by hand
 * with Root and Win, step frames through Engine.Frame, and touch statics such as UIManager.me,
 * Settings.me and mnuMsg.me, so they run in the "statics" collection and reset those first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The options, size comparison, settings, language, import, help and message windows, driven as
/// a user would.
/// </summary>
public class WindowsJobTests
{
	/// <summary>
	/// Start-up prefix: let the app load, then answer the language chooser with English.
	/// </summary>
	const string Start = "wait 8\nclick English\n";

	/// <summary>
	/// Reads the preferences file the run writes into its data folder; each setting is a name, a
	/// tab and a value, as in "showOrbits\t0".
	/// </summary>
	static string Prefs(string folder)
	{
		return File.ReadAllText(Path.Combine(folder, "PlayerPrefs.txt"));
	}

	/// <summary>
	/// Counts regex matches, so the pattern is a regular expression rather than literal text.
	/// </summary>
	static int Count(string text, string pattern)
	{
		return Regex.Matches(text, pattern).Count;
	}

	[Fact]
	public void Options_menu_searches_the_web_for_the_system_and_toggles_orbits_and_zone()
	{
		// The first btnOptions and btnInternet clicks come before Start, when no system has been
		// chosen; the run must show no exception and only the later search, with the system name
		// quoted and URL-encoded.
		string data = AppRun.NewFolder();
		// Before the first flight there is no system to search for: nothing opens.
		string output = AppRun.RunIn(data, "click btnOptions\nclick btnInternet\n" + Start + "tap \"Gliese 667 C\"\nwait 8\nclick btnOptions\nclick btnInternet\n"
			+ "click btnOptions\nclick btnOrbits\nclick btnOptions\nclick btnHabitability\nscreen");
		Assert.DoesNotContain("Exception", output);
		Assert.Contains("OpenURL: http://www.google.com/search?q=%22Gliese%20667%20C%22", output);
		// Each button closes the menu.
		Assert.Contains("windows: \n", output);
		// One click on each toggle leaves both stored as 0.
		Assert.Contains("showOrbits\t0", Prefs(data));
		Assert.Contains("showHabZone\t0", Prefs(data));
	}

	[Fact]
	public void Size_comparison_sets_the_current_star_beside_the_home_star_and_toggles_the_stars()
	{
		// The transcript is cut at the btnStars echo: before it both tables list the star and its
		// planets, after it the stars drop out and the home side shows Earth.
		string output = AppRun.Run(Start + "tap \"Gliese 667 C\"\nwait 8\nclick btnOptions\nclick btnMeasure\nscreen\nclick btnStars\nscreen");
		int toggle = output.IndexOf("> click btnStars");
		string both = output.Substring(0, toggle), planets = output.Substring(toggle);
		Assert.Contains("windows: mnuMeasure", both);
		Assert.Contains("tblStarA/pfbMeasureItem(Clone)/lblCaption: Gliese 667 C\n", both);
		Assert.Contains("tblStarB/pfbMeasureItem(Clone)/lblCaption: Sol\n", both);
		Assert.Contains("tblStarA/pfbMeasureItem(Clone)/lblCaption: Gliese 667 C b", both);
		Assert.Contains("tblStarB/pfbMeasureItem(Clone)/lblCaption: Neptune", both);
		Assert.DoesNotContain("lblCaption: Sol\n", planets);
		Assert.DoesNotContain("lblCaption: Gliese 667 C\n", planets);
		Assert.Contains("tblStarA/pfbMeasureItem(Clone)/lblCaption: Gliese 667 C b", planets);
		Assert.Contains("tblStarB/pfbMeasureItem(Clone)/lblCaption: Earth", planets);

		// More planets than the 16 pooled sprites: every one is compared.
		string csv = Path.Combine(AppRun.NewFolder(), "big.csv");
		// Sixteen planets "Big 1" to "Big 16" around one star "Big", each with radius 1 and
		// semi-major axes from 1 to 16 AU; "Big 16" must still be listed.
		File.WriteAllLines(csv, new[] { "P. Name,P. Radius (EU),P. Sem Major Axis (AU),S. Name,S. Distance (pc),S. RA (hrs),S. DEC (deg)" }
			.Concat(Enumerable.Range(1, 16).Select(i => "Big " + i + ",1," + i + ",Big,5,1,1")));
		string big = AppRun.Run(Start + "tap Big\nwait 8\nclick btnOptions\nclick btnMeasure\nscreen", "--catalogue", csv);
		Assert.Contains("tblStarA/pfbMeasureItem(Clone)/lblCaption: Big 16\n", big);
	}

	[Fact]
	public void Settings_are_applied_saved_and_kept_for_the_next_start()
	{
		string data = AppRun.NewFolder();
		// The first run changes the FPS, labels and music settings, closes and reopens the window,
		// then moves the sound slider; the prefs file must hold every value afterwards.
		string first = AppRun.RunIn(data, Start + "click btnSettings\nclick chkShowFPS\nclick chkShowLabels\nslide sldMusic 0\n"
			+ "click btnMusic\nclick btnClose\nclick btnSettings\nslide sldSound 0.2\nclick btnClose\nscreen");
		Assert.Contains("OpenURL: http://incompetech.com", first);
		Assert.Contains("mnuMain/lblFPS:", first);
		Assert.Contains("musicVolume\t0\n", Prefs(data));
		Assert.Contains("isMusicMuted\t1", Prefs(data));
		Assert.Contains("showTags\t0", Prefs(data));
		Assert.DoesNotContain("Tags/", first);
		// The first move of a slider in a second opening counts.
		Assert.Contains("sfxVolume\t0.2\n", Prefs(data));

		// The second run on the same folder reads back what was kept: screens[1] is the main
		// screen, screens[2] settings after linking the account, screens[3] after disconnecting,
		// screens[4] after labels are turned back on and a one-second wait.
		string second = AppRun.RunIn(data, "wait 8\nscreen\nclick btnImport\nclick btnLink\nclick btnClose\nclick btnSettings\nscreen\n"
			+ "click btnDisconnectDropbox\nscreen\nclick chkShowLabels\nclick btnClose\nwait 1\nscreen");
		string[] screens = second.Split("> screen");
		Assert.Contains("mnuMain/lblFPS:", screens[1]);
		Assert.Contains("mnuSettings/btnDisconnectDropbox", screens[2]);
		// Slider values print with two decimals, so a stored 0 shows as 0.00.
		Assert.Contains("mnuSettings/sldMusic: 0.00\n", screens[2]);
		Assert.Contains("mnuSettings/chkShowFPS: [x]\n  mnuSettings/chkShowLabels: [ ]\n", screens[2]);
		Assert.DoesNotContain("btnDisconnectDropbox", screens[3]);
		Assert.DoesNotContain("Tags/", screens[1]);
		Assert.Contains("Tags/Sol/lblCaption: Sol", screens[4]);
	}

	[Fact]
	public void Language_chooser_lists_each_language_in_its_own_tongue_and_the_choice_is_kept()
	{
		string data = AppRun.NewFolder();
		// The first dump is the language chooser, where each language is listed by its own name.
		string first = AppRun.RunIn(data, "wait 8\nscreen\nclick Deutsch\nclick btnFilter\nscreen");
		Assert.Contains("windows: mnuLanguage", first);
		Assert.Contains("/lblLanguage: English", first);
		Assert.Contains("/lblLanguage: Deutsch", first);
		// The unnamed filter made at the start reads in the language chosen since.
		Assert.Contains("mnuFilter/lblFilter: Kein Filter - 107 Treffer", first);

		// The second run starts without the chooser, since a language is stored; choosing English
		// from settings relabels the open window at once, and the cut at the "click English" echo
		// separates before from after.
		string second = AppRun.RunIn(data, "wait 8\nclick btnSettings\nscreen\nclick btnLanguage\nclick English\nscreen");
		int switched = second.IndexOf("> click English");
		Assert.Contains("windows: mnuSettings\n", second.Substring(0, switched));
		Assert.Contains("mnuSettings/lblMusicTitle: Musik:", second.Substring(0, switched));
		Assert.Contains("mnuSettings/lblLanguage: English", second.Substring(switched));
		Assert.Contains("mnuSettings/lblMusicTitle: Music:", second.Substring(switched));
		// The choice is stored as a language code.
		Assert.Contains("language\tEN", Prefs(data));
	}

	static string Dropbox(string data)
	{
		// Builds the account folder inside the data folder: nova.csv holds two planets of star
		// Nova and one of star Other, bad.csv has a header with none of the expected columns, and
		// notes.txt is not a CSV.
		string box = Path.Combine(data, "box");
		Directory.CreateDirectory(box);
		// Taking the header from the shipped catalogue keeps nova.csv's columns in step with the
		// format the importer reads.
		string header = File.ReadLines(Path.Combine(AppContext.BaseDirectory, "data", "catalogue.csv")).First();
		File.WriteAllLines(Path.Combine(box, "nova.csv"), new[]
		{
			header,
			"Nova b,Warm,Terran,RockyIron,MetalsRich,Mesoplanet,1,1,1,1,1,255,288,300,0.9,0.01,0,1,1,,,Nova,-,G2V,1,1,5778,1,4.6,5,1,10,2,1,0.9,1.3",
			"Nova c,Cold,Jovian,Gas,HydrogenRich,NonHabitable,300,11,0.2,2.5,5,112,165,4000,5,0.04,1,0,1,,,Nova,-,G2V,1,1,5778,1,4.6,5,1,10,2,1,0.9,1.3",
			"Other b,Cold,Jovian,Gas,HydrogenRich,NonHabitable,300,11,0.2,2.5,5,112,165,4000,5,0.04,1,0,1,,,Other,-,K2V,0.8,0.8,5000,0.5,4.6,8,3,-20,1,0,0.5,0.9",
		});
		File.WriteAllText(Path.Combine(box, "bad.csv"), "no such column;x\n1\n");
		File.WriteAllText(Path.Combine(box, "notes.txt"), "not a catalogue\n");
		return box;
	}

	[Fact]
	public void Import_lists_the_accounts_csv_files_and_shows_the_new_catalogue_from_its_home_system()
	{
		string data = AppRun.NewFolder();
		// screens[1] is the file list, which must hold both CSV files and not the .txt; screens[2]
		// follows the import, still at Sol; screens[3] follows Escape and five seconds.
		string output = AppRun.RunIn(data, Start + "click btnImport\nclick btnLink\nclick btnPRIDETIX\nclick btnImport\nwait 1\nscreen\n"
			+ "click nova.csv\nwait 10\nscreen\nkey Escape\nwait 5\nscreen", "--dropbox", Dropbox(data));
		string[] screens = output.Split("> screen");
		Assert.Contains("OpenURL: http://apps.example/pridetix-home.html", output);
		Assert.Contains("tblSelect/nova.csv/lblFilename: nova.csv", screens[1]);
		Assert.Contains("tblSelect/bad.csv/lblFilename: bad.csv", screens[1]);
		Assert.DoesNotContain("notes.txt", screens[1]);
		Assert.Contains("windows: \n", screens[2]);
		Assert.Contains("state: ArrivedAtSystem; system: Sol;", screens[2]);
		Assert.Contains("Tags/Earth/lblCaption: Earth", screens[2]);
		Assert.Contains("Tags/Nova/lblCaption: Nova", screens[3]);
		Assert.Contains("Tags/Sol/lblCaption: Sol", screens[3]);
		// Sol and Nova have tags while Proxima Centauri has none, so the view holds the imported
		// systems and the home one.
		Assert.DoesNotContain("Tags/Proxima Centauri/", screens[3]);
		// The import leaves a copy of the chosen file in the data folder.
		Assert.True(File.Exists(Path.Combine(data, "nova.csv")));
	}

	[Fact]
	public void A_bad_import_file_ends_in_a_message_the_user_can_close()
	{
		string data = AppRun.NewFolder();
		// Choosing bad.csv leaves the progress window up with a failure caption; its OK button
		// closes it and the view stays at Sol.
		string output = AppRun.RunIn(data, Start + "click btnImport\nclick btnLink\nclick btnImport\nwait 1\nclick bad.csv\nwait 5\nscreen\n"
			+ "click mnuProgress/btnOK\nscreen", "--dropbox", Dropbox(data));
		string[] screens = output.Split("> screen");
		Assert.Contains("windows: mnuProgress\n", screens[1]);
		Assert.Contains("mnuProgress/lblCaption: failed", screens[1]);
		Assert.Contains("windows: \n", screens[2]);
		Assert.Contains("system: Sol;", screens[2]);
	}

	[Fact]
	public void Help_lists_the_illustrated_rows_with_the_pro_markers()
	{
		// 17 help rows have a caption and 3 of them carry the "*" pro marker; \d+ matches any item
		// number.
		string output = AppRun.Run(Start + "click btnHelp\nscreen");
		Assert.Contains("windows: mnuHelp", output);
		Assert.Equal(17, Count(output, @"tblHelp/pfbHelpItem\d+/lblCaption: "));
		Assert.Equal(3, Count(output, @"tblHelp/pfbHelpItem\d+/lblPro: \*"));
		Assert.Contains("lblCaption: Settings: sound, labels, screen and language.", output);
	}

	[Fact]
	public void Quit_confirmation_runs_no_on_no_and_quits_on_yes()
	{
		// Escape on the main screen asks before quitting; No closes the dialog without logging the
		// Quit event, while Yes logs it and makes "quit" the last line of the run.
		string output = AppRun.Run(Start + "key Escape\nscreen\nclick btnNo\nscreen\nkey Escape\nclick btnYes");
		int yes = output.IndexOf("> click btnYes");
		string[] screens = output.Substring(0, yes).Split("> screen");
		Assert.Contains("windows: mnuMsg", screens[1]);
		Assert.Contains("mnuMsg/lblMsg: Do you really want to quit?", screens[1]);
		Assert.Contains("mnuMsg/pnlButtons/btnYes/Label: Yes", screens[1]);
		Assert.Contains("windows: \n", screens[2]);
		Assert.DoesNotContain("Click/Quit", screens[2]);
		Assert.Contains("Analytics: event Click/Quit/", output.Substring(yes));
		// Carriage returns are removed so the end check holds with either line ending.
		Assert.EndsWith("\nquit\n", output.Substring(yes).Replace("\r", ""));
	}
}

/// <summary>
/// The rules the windows rest on: the window stack and the back key, settings storage, the
/// language switch and the message dialog's callbacks.
/// </summary>
[Collection("statics")]
public class WindowsRuleTests
{
	/// <summary>
	/// Parents each new object under the given one, so deactivating the root at a test's end turns
	/// off everything the test built.
	/// </summary>
	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>A window as the scene has one: its panel on its own object, and the window manager above.</summary>
	static T Win<T>(GameObject root, string name) where T : Window
	{
		GameObject go = Child(root, name);
		UIPanel panel = go.AddComponent<UIPanel>();
		T w = go.AddComponent<T>();
		w.panels.Add(panel);
		return w;
	}

	/// <summary>
	/// UIManager.me is cleared before the manager is added; the code after it uses UIManager.me as
	/// the manager just made, and its touch blocker is the sprite placed between open windows.
	/// </summary>
	static GameObject Root()
	{
		GameObject root = new GameObject("WindowsRuleTests");
		UIManager.me = null;
		Child(root, "UIManager").AddComponent<UIManager>();
		UIManager.me.touchBlocker = Child(root, "TouchBlocker").AddComponent<UISprite>();
		return root;
	}

	/// <summary>
	/// Gives a button the collider, StandardButton, Background sprite and Label child a scene
	/// button has, so the dialog can set and the test can read its label.
	/// </summary>
	static GameObject Button(GameObject parent, string name)
	{
		GameObject go = Child(parent, name);
		go.AddComponent<BoxCollider>();
		go.AddComponent<StandardButton>();
		Child(go, "Background").AddComponent<UISprite>();
		Child(go, "Label").AddComponent<UILabel>();
		return go;
	}

	/// <summary>
	/// Steps the engine count frames at 30 frames per second, so windows run Update and handle
	/// queued keys.
	/// </summary>
	static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Engine.Frame(1f / 30f);
	}

	[Fact]
	public void Back_key_closes_only_the_topmost_dialog_and_a_non_cancelable_one_stays()
	{
		GameObject root = Root();
		List<UIPanel> stack = UIManager.me.activePanels;
		// The upper window wakes first, so its Update answers the key before the lower one's.
		Window upper = Win<Window>(root, "upper"), lower = Win<Window>(root, "lower");
		lower.Open();
		upper.Open();
		Assert.Equal(new[] { lower.panels[0], upper.panels[0] }, stack);
		// The blocker sits under the top window's panel and above every lower one, so only the top
		// window takes touches.
		Assert.True(upper.panels[0].depth > UIManager.me.touchBlocker.depth && UIManager.me.touchBlocker.depth > lower.panels[0].depth);
		// Opening an open window does not stack it twice.
		lower.Open();
		Assert.Equal(2, stack.Count);

		Engine.QueueKey(KeyCode.Escape);
		Frames(10);
		Assert.Equal(new[] { lower.panels[0] }, stack);
		Assert.False(upper.gameObject.activeSelf);
		// After the top window closes, the blocker moves to one below the remaining window's
		// depth.
		Assert.Equal(lower.panels[0].depth - 1, UIManager.me.touchBlocker.depth);

		// With canCancel false, Escape leaves the window open; Close still removes it, and with
		// the stack empty the blocker is hidden.
		lower.canCancel = false;
		Engine.QueueKey(KeyCode.Escape);
		Frames(10);
		Assert.Equal(new[] { lower.panels[0] }, stack);
		Assert.True(lower.gameObject.activeSelf);
		lower.Close();
		Assert.Empty(stack);
		Assert.False(UIManager.me.touchBlocker.gameObject.activeSelf);
		// Deactivating the root keeps these windows from running during later tests.
		root.SetActive(false);
	}

	[Fact]
	public void Settings_survive_save_and_load_and_low_res_stores_no_fps_counter()
	{
		// Saves the statics this test overwrites and restores them in finally, since other tests
		// in the collection read them.
		string oldPath = Application.persistentDataPath, oldLanguage = Settings.language;
		Settings oldMe = Settings.me;
		GameObject go = new GameObject("Settings");
		try
		{
			// A fresh persistentDataPath leaves Settings with nothing stored.
			Application.persistentDataPath = AppRun.NewFolder();
			Settings.me = null;
			// With the language cleared and nothing stored, the new component sets EN and leaves
			// isLanguageSet false.
			Settings.language = string.Empty;
			Settings s = go.AddComponent<Settings>();
			// Nothing stored yet: English, and no choice made.
			Assert.Equal("EN", Settings.language);
			Assert.False(s.isLanguageSet);

			s.musicVolume = 0.25f;
			s.isSFXMuted = true;
			s.showOrbits = false;
			s.keepAwake = false;
			s.simSpeed = SimSpeed.OneWeek;
			s.showFPS = true;
			s.isLowRes = false;
			Settings.language = "DE";
			Settings.Save();
			// Reset and a cleared language come between Save and Load so the asserts after Load
			// check the stored values, not those still in memory.
			Settings.Reset();
			Settings.language = string.Empty;
			Settings.Load();
			Assert.Equal(0.25f, s.musicVolume);
			Assert.True(s.isSFXMuted);
			Assert.False(s.showOrbits);
			Assert.False(s.keepAwake);
			Assert.Equal(SimSpeed.OneWeek, s.simSpeed);
			Assert.True(s.showFPS);
			Assert.Equal("DE", Settings.language);
			Assert.True(s.isLanguageSet);

			// With isLowRes on, showFPS reads false after a save and load even though it was true
			// before.
			s.isLowRes = true;
			Settings.Save();
			Settings.Load();
			Assert.True(s.isLowRes);
			Assert.False(s.showFPS);
		}
		finally
		{
			go.SetActive(false);
			Settings.me = oldMe;
			Settings.language = oldLanguage;
			Application.persistentDataPath = oldPath;
		}
	}

	[Fact]
	public void Message_buttons_run_their_own_callbacks_and_a_message_asked_for_while_one_is_open_is_dropped()
	{
		GameObject root = Root();
		// mnuMsg.me is cleared before the window is built; the static Confirm and Info calls below
		// then act on msg.
		mnuMsg.me = null;
		mnuMsg msg = Win<mnuMsg>(root, "mnuMsg");
		msg.pnlButtons = Child(msg.gameObject, "pnlButtons");
		msg.btnOK = Button(msg.pnlButtons, "btnOK");
		msg.btnYes = Button(msg.pnlButtons, "btnYes");
		msg.btnNo = Button(msg.pnlButtons, "btnNo");
		msg.btnClose = Button(msg.gameObject, "btnClose");
		msg.lblTitle = Child(msg.gameObject, "lblTitle").AddComponent<UILabel>();
		msg.lblMsg = Child(msg.gameObject, "lblMsg").AddComponent<UILabel>();
		msg.background = Child(msg.gameObject, "background");
		msg.background.AddComponent<UISprite>();
		List<string> ran = new List<string>();

		// Confirm shows Yes and No and hides OK; clicking Yes runs only its own callback and
		// closes the dialog, emptying the panel stack.
		mnuMsg.Confirm("Sure?", "Yes", () => ran.Add("yes"), "No", () => ran.Add("no"));
		Assert.True(msg.btnYes.activeSelf && msg.btnNo.activeSelf && !msg.btnOK.activeSelf);
		// SendMessage with DontRequireReceiver calls OnClick just as a click would.
		msg.btnYes.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Assert.Equal(new[] { "yes" }, ran);
		Assert.Empty(UIManager.me.activePanels);

		mnuMsg.Confirm("Sure?", "Yes", () => ran.Add("yes"), "No", () => ran.Add("no"));
		// A message asked for while the dialog is open is dropped, and the open one keeps its buttons.
		mnuMsg.Info("Other", "OK", () => ran.Add("ok"));
		Assert.Equal("Sure?", msg.lblMsg.text);
		msg.btnNo.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Assert.Equal(new[] { "yes", "no" }, ran);

		// Info shows only the OK button, labelled with the text given.
		mnuMsg.Info("Done", "OK", () => ran.Add("ok"));
		Assert.True(msg.btnOK.activeSelf && !msg.btnYes.activeSelf);
		Assert.Equal("OK", msg.btnOK.GetComponentInChildren<UILabel>().text);
		msg.btnOK.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Assert.Equal(new[] { "yes", "no", "ok" }, ran);
		root.SetActive(false);
	}
}
