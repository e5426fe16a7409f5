/*
 * Runs the built app in a separate process for each test through AppRun, types the commands and
 * checks what it prints. Start waits, picks English in the first-run language chooser and waits
 * again. Each screen command prints the visible windows, labels and state. Screens cuts the output
 * into one piece per screen, so assertions index those pieces in command order. Tests that work
 * with filter files pass their own data folder so they can seed it or check it afterwards.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// The system page, the planet and star lists, the filter, the filter files and the statistics,
/// driven through the app as a user would.
/// </summary>
public class ListsAndFilterTests
{
	const string Start = "wait 8\nclick English\nwait 8\n";

	/// <summary>
	/// What each `screen` command printed, in order.
	/// </summary>
	static string[] Screens(string output)
	{
		// Echoed commands start with "> ". A piece runs from "> screen" up to the next echoed
		// command, and the text before the first screen is dropped.
		return output.Split("> screen").Skip(1).Select(s => s.Split("\n> ")[0]).ToArray();
	}

	[Fact]
	public void System_page_lists_the_current_systems_star_and_planets_and_a_row_tap_flies_there()
	{
		// The list row opens the planet, the wait lets the flight end, and the info page then
		// shows that planet's system.
		string[] screens = Screens(AppRun.Run(Start + "click mnuMain/btnList\nclick \"51 Pegasi b\"\nwait 15\n"
			+ "click mnuMain/btnInfo\nscreen\nclick mnuInfo2/pfbSystemItem(Clone)\nwait 10\nscreen"));
		Assert.Contains("mnuInfo2/lblSystemName: 51 Pegasi", screens[0]);
		Assert.Contains("lblData: Spectrum: G2IV | Mass: 1.11 Suns", screens[0]);
		Assert.Contains("lblData: 51 Pegasi b, Hot Jovian | Mass: 0.46 Jupiters", screens[0]);
		// Tapping the star row flies in to the star itself, so the target becomes 51 Pegasi.
		Assert.Contains("state: InSystem; system: 51 Pegasi; target: 51 Pegasi;", screens[1]);
	}

	[Fact]
	public void Planet_and_star_lists_show_what_the_filter_lets_through_sorted_by_its_key_and_a_row_tap_flies_there()
	{
		// Item 2 of the filter-for popup switches the list to stars, and the sort is set to the
		// planet count before Apply.
		string[] screens = Screens(AppRun.Run(Start + "click mnuMain/btnList\nscreen\nclick \"51 Pegasi b\"\nwait 15\nscreen\n"
			+ "click mnuMain/btnFilter\nclick btnFilterFor\nclick mnuPopupSelect/tblItems/2\nclick btnSortBy\nclick \"Number of planets\"\nclick btnApply\nscreen"));
		Assert.Contains("lblDataHeader: Name", screens[0]);
		// The default list holds planets sorted by name.
		Assert.Contains("wrpItems/A/lblName: 47 Ursae Majoris b\n  mnuInfo2/pnlInfo/pnlItems/wrpItems/B/lblName: 47 Ursae Majoris c\n  mnuInfo2/pnlInfo/pnlItems/wrpItems/C/lblName: 51 Pegasi b", screens[0]);
		// A planet picked from the list ends at ArrivedAtSystem, not InSystem.
		Assert.Contains("state: ArrivedAtSystem; system: 51 Pegasi;", screens[1]);
		Assert.Contains("lblNameHeader: Star\n", screens[2]);
		Assert.Contains("lblDataHeader: Number of planets", screens[2]);
		// Row B's star has eight planets and TRAPPIST-1's seven come next; no planet rows remain.
		Assert.Contains("wrpItems/B/lblData: 8", screens[2]);
		Assert.Contains("wrpItems/C/lblName: TRAPPIST-1\n  mnuInfo2/pnlInfo/pnlItems/wrpItems/C/lblData: 7", screens[2]);
		Assert.DoesNotContain("lblName: 51 Pegasi b", screens[2]);
	}

	[Fact]
	public void Filter_combines_the_picked_classes_and_name_counts_the_matches_and_Close_restores_the_previous_filter()
	{
		// btnToggle is pressed before the picks, and afterwards only the picked classes remain.
		// lblFilter counts the unapplied edits while its title stays "No filter".
		string[] screens = Screens(AppRun.Run(Start + "click mnuMain/btnFilter\n"
			+ "click btnStarClasses\nclick mnuPopupSelect/btnToggle\nclick \"M (red)\"\nclick \"K (orange)\"\nclick mnuPopupSelect/btnSave\nscreen\n"
			+ "type btnName kepler\nclick btnTempClasses\nclick mnuPopupSelect/btnToggle\nclick Warm\nclick mnuPopupSelect/btnSave\nscreen\n"
			+ "click btnApply\nscreen\nclick mnuMain/btnFilter\n"
			+ "click btnDiscMehod\nclick mnuPopupSelect/btnToggle\nclick \"Direct imaging\"\nclick mnuPopupSelect/btnSave\nscreen\n"
			+ "click mnuFilter/btnClose\nclick mnuMain/btnFilter\nscreen\nclick btnReset\nscreen"));
		Assert.Contains("lblFilter: No filter - 53 matches", screens[0]);
		Assert.Contains("txtStarClasses: K (orange), M (red)", screens[0]);
		Assert.Contains("lblFilter: No filter - 1 matches", screens[1]);
		Assert.Contains("txtTempClasses: Warm", screens[1]);
		Assert.Contains("wrpItems/A/lblName: Kepler-442 b", screens[2]);
		Assert.DoesNotContain("wrpItems/B/lblName", screens[2]);
		// Adding Direct imaging on top of the applied filter leaves no match.
		Assert.Contains("- 0 matches", screens[3]);
		Assert.Contains("txtDiscMethod: Direct imaging", screens[3]);
		// Close drops that unapplied change, so reopening shows the applied filter again.
		Assert.Contains("- 1 matches", screens[4]);
		Assert.Contains("txtDiscMethod: All", screens[4]);
		// Reset clears every field and goes back to the full count.
		Assert.Contains("No filter - 107 matches", screens[5]);
		Assert.Contains("txtStarClasses: All", screens[5]);
	}

	[Fact]
	public void Filter_files_save_asks_before_overwriting_open_a_saved_one_or_a_preset_and_delete()
	{
		string folder = AppRun.NewFolder();
		// The second save, with no new name typed, meets the existing Mine and asks first.
		// Answering No keeps the first Mine.
		string[] screens = Screens(AppRun.RunIn(folder, Start + "click mnuMain/btnFilter\n"
			+ "click btnOpen\nclick \"Kepler planets\"\nclick mnuFilterSelect/btnAction\nclick btnReset\ntype btnName pegasi\n"
			+ "click btnSave\ntype txtFilename Mine\nclick mnuFilterSelect/btnAction\nclick btnReset\n"
			+ "click btnSave\nclick mnuFilterSelect/btnAction\nscreen\nclick btnNo\nclick mnuFilterSelect/btnClose\n"
			+ "click btnOpen\nclick Mine\nclick mnuFilterSelect/btnAction\nscreen\n"
			+ "click btnOpen\nclick mnuFilterSelect/btnToggle\nclick \"Stars by number of planets\"\nclick mnuFilterSelect/btnAction\nscreen\n"
			+ "click btnSave\nclick Mine\nclick mnuFilterSelect/btnDelete\nclick btnYes\nscreen"));
		Assert.Contains("mnuMsg/lblMsg: A filter with this name exists. Overwrite it?", screens[0]);
		// Opening Mine brings back its name field and title.
		Assert.Contains("lblFilter: Mine - 1 matches", screens[1]);
		Assert.Contains("txtName: pegasi", screens[1]);
		Assert.Contains("lblFilter: Stars by number of planets - 39 matches", screens[2]);
		Assert.Contains("txtSort: Number of planets", screens[2]);
		// An earlier filter's name does not stay behind in the name field.
		Assert.DoesNotContain("txtName", screens[2]);
		Assert.DoesNotContain("pfbFilterItem(Clone)/lblFilename: Mine", screens[3]);
		// Filters are stored as name.flt in the data folder, so deleting one removes its file.
		Assert.False(File.Exists(Path.Combine(folder, "Mine.flt")));
	}

	[Fact]
	public void Filter_files_answer_an_empty_name_no_selection_and_a_bad_file_with_a_message()
	{
		string folder = AppRun.NewFolder();
		// A .flt file holding no XML, to be opened by name later.
		File.WriteAllText(Path.Combine(folder, "Bad.flt"), "no filter here");
		string[] screens = Screens(AppRun.RunIn(folder, Start + "click mnuMain/btnFilter\n"
			+ "click btnSave\nclick mnuFilterSelect/btnAction\nscreen\nclick btnOK\nclick mnuFilterSelect/btnClose\n"
			+ "click btnOpen\nclick mnuFilterSelect/btnAction\nscreen\nclick btnOK\nclick Bad\nclick mnuFilterSelect/btnAction\nscreen"));
		Assert.Contains("mnuMsg/lblMsg: Please enter a file name.", screens[0]);
		// An info message has no close button.
		Assert.DoesNotContain("mnuMsg/btnClose", screens[0]);
		Assert.Contains("mnuMsg/lblMsg: Please select a filter first.", screens[1]);
		// The bad file shows the XML reader's message and leaves the filter as it was.
		Assert.Contains("mnuMsg/lblMsg: There is an error in XML document", screens[2]);
		Assert.Contains("lblFilter: No filter - 107 matches", screens[2]);
	}

	[Fact]
	public void Statistics_count_the_catalogue_and_a_class_cell_or_named_row_opens_its_list_or_flies_there()
	{
		// The shipped catalogue is read directly with its header skipped. As the counts below use
		// them, column 1 is the temperature class, 2 the mass class, 21 the star name and 23 the
		// spectral type.
		string[][] rows = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "data", "catalogue.csv")).Skip(1).Select(l => l.Split(',')).ToArray();
		// The built-in home system adds Sol and its eight planets, Jupiter and Saturn cold Jovians.
		int coldJovian = rows.Count(r => r[1] == "Cold" && r[2] == "Jovian") + 2;
		int mStars = rows.Where(r => r[23].StartsWith("M")).Select(r => r[21]).Distinct().Count();
		// One more star for Sol.
		int stars = rows.Select(r => r[21]).Distinct().Count() + 1;

		string[] screens = Screens(AppRun.Run(Start + "click mnuMain/btnStats\nclick mnuStats/btnStats\nscreen\nclick mnuStats/btnStars\nscreen\n"
			+ "click mnuStats/btnPlanets\nscreen\nclick ColdJovian\nscreen\n"
			+ "click mnuMain/btnStats\nclick mnuStats/btnStats\nclick \"HR 8799 c\"\nwait 15\nscreen"));
		// Planets are the catalogue rows plus the home system's eight.
		Assert.Contains("lblDetail: Total number of planets\n  mnuStats/pnlStatsPage/tblStats/pfbStatsItem(Clone)/lblValue: " + (rows.Length + 8) + "\n", screens[0]);
		Assert.Contains("lblDetail: Total number of stars\n  mnuStats/pnlStatsPage/tblStats/pfbStatsItem(Clone)/lblValue: " + stars + "\n", screens[0]);
		Assert.Contains("StarM/lblValue: M (red) | " + mStars + "\n", screens[1]);
		Assert.Contains("ColdJovian/lblValue: " + coldJovian + "\n", screens[2]);
		// Clicking the ColdJovian cell opens the list for that class, so a hot planet such as 51
		// Pegasi b is absent.
		Assert.Contains("windows: mnuInfo2", screens[3]);
		Assert.Contains("wrpItems/A/lblName: 47 Ursae Majoris b", screens[3]);
		Assert.DoesNotContain("lblName: 51 Pegasi b", screens[3]);
		// A named row on the statistics page flies to its system.
		Assert.Contains("state: ArrivedAtSystem; system: HR 8799;", screens[4]);
	}
}
