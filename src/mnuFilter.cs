/*
 * Drives a filter window that narrows the galaxy's planet or star lists, orders them, and reports
 * how many match. The selection is kept in the static currentFilter, which the static shortcut
 * methods, FilterPlanets and FilterStars also use, so the filter can be built and run without the
 * window open. Button callbacks edit currentFilter through popup pickers and then call Refresh,
 * which runs the filter again to update the match count. OnOpen saves a copy so the Close button
 * can restore it, and Apply passes the filter on to the info screen. Filters are stored as XML,
 * read either from a file on disk or from bundled preset text assets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class mnuFilter : Window {
	public UILabel lblFilter;

	/// <summary>
	/// The widget fields below are set from the scene, and OnButtonClick matches a clicked object
	/// against each of them by Equals.
	/// </summary>
	public GameObject btnFilterFor;

	public UIInput btnName;

	public GameObject btnStarClasses;
	public GameObject btnPlanetClasses;
	public GameObject btnTempClasses;
	public GameObject btnCompClasses;
	public GameObject btnAtmosClasses;
	public GameObject btnHabClasses;

	public GameObject btnSortBy;

	public GameObject btnDiscMehod;

	public GameObject btnClose;
	public GameObject btnApply;

	public GameObject btnReset;
	public GameObject btnOpen;
	public GameObject btnSave;

	public UILabel txtFilterFor;
	public UILabel txtName;

	public UILabel txtStarClasses;
	public UILabel txtPlanetClasses;
	public UILabel txtTempClasses;
	public UILabel txtCompClasses;
	public UILabel txtAtmosClasses;
	public UILabel txtHabClasses;

	public UILabel txtSort;

	public UILabel txtDiscMethod;

	/// <summary>
	/// Path of the last filter saved or loaded; it is passed to mnuFilterSelect.SaveFilter.
	/// </summary>
	public string filterPath = string.Empty;
	public List<FilterDef> predefinedFilters = new List<FilterDef >();

	/// <summary>
	/// Shared by every user of this class. It is null until OnOpen or a shortcut method creates
	/// one, and FilterPlanets and FilterStars read it without a null check, so one of those must
	/// run first.
	/// </summary>
	public static FilterDef currentFilter = null;

	/// <summary>
	/// Single instance, assigned in Awake.
	/// </summary>
	static public mnuFilter me;
	/// <summary>
	/// Copy taken in OnOpen; the Close button puts it back into currentFilter.
	/// </summary>
	FilterDef prevFilter;

	void Awake() {
		// A second instance logs an error and keeps the first one in me, but it still hooks its
		// own input below.
		if (me != null) {
			Debug.LogError(string.Format("Instance {0} already Awake", gameObject.name));
		} else {
			me = this;
		}
		EventDelegate.Add(btnName.onSubmit, OnNameSubmitted);
		OnTranslate(false);
	}

	public override void OnOpen() {
		base.OnOpen();
		// Save is shown only for the Full version, or for the IAP version once planets are
		// unlocked.
		btnSave.SetActive(NativeAPI.me.versionType == NativeAPIVersionType.Full || (NativeAPI.me.versionType == NativeAPIVersionType.IAP && UIManager.isPlanetsUnlocked));
		NativeAPI.LogView(name);
		if (currentFilter == null)
			currentFilter = new FilterDef();
		// prevFilter is a copy, because the pickers change currentFilter in place; Close puts it
		// back.
		prevFilter = currentFilter.Clone();
		Refresh();
		UIManager.UpdateFlightMode();
	}

	public override void OnClose() {
		base.OnClose();
		UIManager.UpdateFlightMode();
	}

	public void Refresh() {
		// Every label is written from currentFilter, so any change to the filter must be followed
		// by Refresh to show up.
		txtFilterFor.text = currentFilter.filterForText;
		txtName.text = currentFilter.name;
		btnName.value = currentFilter.name;

		txtStarClasses.text = currentFilter.starClassesText;
		txtPlanetClasses.text = currentFilter.planetClassesText;
		txtCompClasses.text = currentFilter.compClassesText;
		txtTempClasses.text = currentFilter.tempClassesText;
		txtAtmosClasses.text = currentFilter.atmosClassesText;
		txtHabClasses.text = currentFilter.habClassesText;

		txtDiscMethod.text = currentFilter.discMethodsText;
		// Uses the star sort text by default; the branches below overwrite it to match filterFor.
		txtSort.text = currentFilter.starSortText;

		if (currentFilter.filterFor == FilterFor.Planet) {
			txtSort.text = currentFilter.planetSortText;
			List<PlanetData> planets;
			// Runs the planet filter without sorting just to get the count, which fills the
			// lblMatches format. If filterFor is neither Planet nor Star, lblFilter is left
			// unchanged.
			lblFilter.text = string.Format("{0} - {1}", currentFilter.filterName, string.Format(UIManager.Translate("lblMatches"), FilterPlanets(out planets)));
		 }else if (currentFilter.filterFor == FilterFor.Star) {
			txtSort.text = currentFilter.starSortText;
			List<StarData> stars;
			lblFilter.text = string.Format("{0} - {1}", currentFilter.filterName, string.Format(UIManager.Translate("lblMatches"), FilterStars(out stars)));
		}
	}

	#region Filter tap/select shortcut
	/// <summary>
	/// Each shortcut replaces the filter with a fresh FilterDef and sets a single class, so any
	/// earlier name or other class choices are dropped. It then closes the speed menu, shows the
	/// matching info page and reloads it.
	/// </summary>
	static public void OpenFilterPlanetTempCls(PlanetTempClass planetTempCls) {
		currentFilter = new FilterDef();
		currentFilter.filterFor = FilterFor.Planet;
		currentFilter.tempClasses = planetTempCls;
		mnuSpeed.me.Close();
		if (currentFilter.filterFor == FilterFor.Planet) {
			mnuInfo2.ShowPage(InfoPage.Planets);
		} else {
			mnuInfo2.ShowPage(InfoPage.Stars);
		}
		mnuInfo2.Reload();
	 }

	static public void OpenFilterPlanetMassTempCls(PlanetMassClass planetMassCls, PlanetTempClass planetTempCls) {
		currentFilter = new FilterDef();
		currentFilter.filterFor = FilterFor.Planet;
		currentFilter.tempClasses = planetTempCls;
		currentFilter.planetClasses = planetMassCls;
		mnuSpeed.me.Close();
		if (currentFilter.filterFor == FilterFor.Planet) {
			mnuInfo2.ShowPage(InfoPage.Planets);
		} else {
			mnuInfo2.ShowPage(InfoPage.Stars);
		}
		mnuInfo2.Reload();
	}

	static public void OpenFilterStarCls(StarClass starCls) {
		currentFilter = new FilterDef();
		currentFilter.filterFor = FilterFor.Star;
		currentFilter.starClasses = starCls;
		mnuSpeed.me.Close();
		if (currentFilter.filterFor == FilterFor.Planet) {
			mnuInfo2.ShowPage(InfoPage.Planets);
		} else {
			mnuInfo2.ShowPage(InfoPage.Stars);
		}
		mnuInfo2.Reload();
	}

	static public void OpenFilterPlanetCls(PlanetMassClass planetCls) {
		currentFilter = new FilterDef();
		currentFilter.filterFor = FilterFor.Planet;
		currentFilter.planetClasses = planetCls;
		mnuSpeed.me.Close();
		if (currentFilter.filterFor == FilterFor.Planet) {
			mnuInfo2.ShowPage(InfoPage.Planets);
		} else {
			mnuInfo2.ShowPage(InfoPage.Stars);
		}
		mnuInfo2.Reload();
	}

	static public void OpenFilterPlanetHabCls(PlanetHabClass planetHabCls) {
		currentFilter = new FilterDef();
		currentFilter.filterFor = FilterFor.Planet;
		currentFilter.habClasses = planetHabCls;
		mnuSpeed.me.Close();
		if (currentFilter.filterFor == FilterFor.Planet) {
			mnuInfo2.ShowPage(InfoPage.Planets);
		} else {
			mnuInfo2.ShowPage(InfoPage.Stars);
		}
		mnuInfo2.Reload();
	}
	#endregion

	#region Filter stuff
	/// <summary>
	/// Applies each criterion in turn, but only when it differs from its "all" value. FindAll
	/// returns a new list each time, so the list keeps shrinking. If no criterion applies, planets
	/// is GalaxyManager.planets itself. Returns the count of what is left.
	/// </summary>
	static public int FilterPlanets(out List<PlanetData> planets, bool sort = false) {
		planets = GalaxyManager.planets;
		if (currentFilter.newPlanets) {
			planets = planets.FindAll(
				(PlanetData p) => {
					return GalaxyManager.me.newPlanets.Contains(p.name);
				});
		}
		if (currentFilter.name != string.Empty) {
			planets = planets.FindAll(
				(PlanetData p) => {
					// Case-insensitive substring match, so "kep" matches "Kepler-22 b".
					return p.name.IndexOf(currentFilter.name, StringComparison.OrdinalIgnoreCase) >= 0;
				});
		}
		if (currentFilter.starClasses != StarData.allStarClasses) {
			planets = planets.FindAll(
				(PlanetData p) => {
					// Passes when every bit of the planet's star class is also set in the filter.
					// For filter bits 0101: class 0100 gives 0100, which equals the class, so it
					// passes; class 0010 gives 0000, so it fails.
					return (currentFilter.starClasses & p.star.starCls) == p.star.starCls;
				});
		}
		if (currentFilter.planetClasses != PlanetData.allPlanetClasses) {
			planets = planets.FindAll(
				(PlanetData p) => {
					return (currentFilter.planetClasses & p.massCls) == p.massCls;
				});
		}
		if (currentFilter.tempClasses != PlanetData.allTempClasses) {
			planets = planets.FindAll(
				(PlanetData p) => {
					return (currentFilter.tempClasses & p.tempCls) == p.tempCls;
				});
		}
		if (currentFilter.compClasses != PlanetData.allCompClasses) {
			planets = planets.FindAll(
				(PlanetData p) => {
					return (currentFilter.compClasses & p.compCls) == p.compCls;
				});
		}
		if (currentFilter.atmosClasses != PlanetData.allAtmosClasses) {
			planets = planets.FindAll(
				(PlanetData p) => {
					return (currentFilter.atmosClasses & p.atmosCls) == p.atmosCls;
				});
		}
		if (currentFilter.habClasses != PlanetData.allHabClasses) {
			planets = planets.FindAll(
				(PlanetData p) => {
					return (currentFilter.habClasses & p.habCls) == p.habCls;
				});
		}
		if (currentFilter.discMethods != PlanetData.allDiscMethods) {
			planets = planets.FindAll(
				(PlanetData p) => {
					return (currentFilter.discMethods & p.discMethod) == p.discMethod;
				});
		}
		// Sorting happens only on request; Refresh asks only for the count.
		if (sort) {
			switch (currentFilter.planetSort) {
			case PlanetFilterSort.Name:
				planets.Sort(
				(PlanetData a, PlanetData b) => {
					return a.name.CompareTo(b.name);
				});
				break;
			case PlanetFilterSort.PlanetCls:
					planets.Sort(
					(PlanetData a, PlanetData b) => {
						// Sorts by class value, then by name inside the same class.
						if (a.massCls != b.massCls)
							return a.massCls.CompareTo(b.massCls);
						return a.name.CompareTo(b.name);
					});
				break;
			case PlanetFilterSort.TempCls:
					planets.Sort(
					(PlanetData a, PlanetData b) => {
						if (a.tempCls != b.tempCls)
							return a.tempCls.CompareTo(b.tempCls);
						return a.name.CompareTo(b.name);
					});
				break;
			case PlanetFilterSort.AtmosCls:
					planets.Sort(
					(PlanetData a, PlanetData b) => {
						if (a.atmosCls != b.atmosCls)
							return a.atmosCls.CompareTo(b.atmosCls);
						return a.name.CompareTo(b.name);
					});
				break;
			case PlanetFilterSort.HabCls:
					planets.Sort(
					(PlanetData a, PlanetData b) => {
						if (a.habCls != b.habCls)
							return a.habCls.CompareTo(b.habCls);
						return a.name.CompareTo(b.name);
					});
				break;
			case PlanetFilterSort.DiscMethod:
					planets.Sort(
					(PlanetData a, PlanetData b) => {
						if (a.discMethod != b.discMethod)
							return a.discMethod.CompareTo(b.discMethod);
						return a.name.CompareTo(b.name);
					});
				break;
			case PlanetFilterSort.Mass:
				planets.Sort(
				(PlanetData a, PlanetData b) => {
					// The negated comparison sorts from largest to smallest, so heavier planets
					// come first. Radius, orbit distance, eccentricity and discovery year below
					// are sorted the same way.
					return -a.mass.CompareTo(b.mass);
				});
				break;
			case PlanetFilterSort.Radius:
				planets.Sort(
				(PlanetData a, PlanetData b) => {
					return -a.radius.CompareTo(b.radius);
				});
				break;
			case PlanetFilterSort.OrbitDist:
				planets.Sort(
				(PlanetData a, PlanetData b) => {
					return -a.semiMajorAxis.CompareTo(b.semiMajorAxis);
				});
				break;
			case PlanetFilterSort.Ecc:
				planets.Sort(
				(PlanetData a, PlanetData b) => {
					return -a.ecc.CompareTo(b.ecc);
				});
				break;
			case PlanetFilterSort.DiscYear:
				planets.Sort(
				(PlanetData a, PlanetData b) => {
					return -a.discYear.CompareTo(b.discYear);
				});
				break;
			}
		}
		return planets.Count;
	}

	/// <summary>
	/// Works like FilterPlanets. Stars are checked directly only by name and star class; the planet
	/// criteria ask each star whether it has planets of the chosen classes.
	/// </summary>
	static public int FilterStars(out List<StarData> stars, bool sort = false) {
		stars = GalaxyManager.stars;
		if (currentFilter.name != string.Empty) {
			stars = stars.FindAll(
				(StarData s) => {
					return s.name.IndexOf(currentFilter.name, StringComparison.OrdinalIgnoreCase) >= 0;
				});
		}
		if (currentFilter.starClasses != StarData.allStarClasses) {
			stars = stars.FindAll(
				(StarData s) => {
					return (currentFilter.starClasses & s.starCls) == s.starCls;
				});
		}
		if (currentFilter.planetClasses != PlanetData.allPlanetClasses) {
			stars = stars.FindAll(
				(StarData s) => {
					// The match is delegated to StarData, so a star passes or fails according to
					// its own planets.
					return s.HasPlanetClasses(currentFilter.planetClasses);
				});
		}
		if (currentFilter.tempClasses != PlanetData.allTempClasses) {
			stars = stars.FindAll(
				(StarData s) => {
					return s.HasPlanetTempClasses(currentFilter.tempClasses);
				});
		}
		if (currentFilter.compClasses != PlanetData.allCompClasses) {
			stars = stars.FindAll(
				(StarData s) => {
					return s.HasPlanetCompClasses(currentFilter.compClasses);
				});
		}
		if (currentFilter.atmosClasses != PlanetData.allAtmosClasses) {
			stars = stars.FindAll(
				(StarData s) => {
					return s.HasPlanetAtmosClasses(currentFilter.atmosClasses);
				});
		}
		if (currentFilter.habClasses != PlanetData.allHabClasses) {
			stars = stars.FindAll(
				(StarData s) => {
					return s.HasPlanetHabClasses(currentFilter.habClasses);
				});
		}
		if (currentFilter.discMethods != PlanetData.allDiscMethods) {
			stars = stars.FindAll(
				(StarData s) => {
					return s.HasPlanetDiscMethods(currentFilter.discMethods);
				});
		}
		if (sort) {
			switch (currentFilter.starSort) {
			case StarFilterSort.Name:
				stars.Sort(
				(StarData a, StarData b) => {
					return a.name.CompareTo(b.name);
				});
				break;
			case StarFilterSort.StarCls:
					stars.Sort(
					(StarData a, StarData b) => {
						if (a.starCls != b.starCls)
							return a.starCls.CompareTo(b.starCls);
						return a.name.CompareTo(b.name);
					});
				break;
			case StarFilterSort.Mass:
				stars.Sort(
				(StarData a, StarData b) => {
					return -a.mass.CompareTo(b.mass);
				});
				break;
			case StarFilterSort.Radius:
				stars.Sort(
				(StarData a, StarData b) => {
					return -a.radius.CompareTo(b.radius);
				});
				break;
			case StarFilterSort.Age:
				stars.Sort(
				(StarData a, StarData b) => {
					return -a.age.CompareTo(b.age);
				});
				break;
			case StarFilterSort.Dist:
				stars.Sort(
				(StarData a, StarData b) => {
					// The only star sort that is not negated, so the nearest star comes first.
					return a.dist.CompareTo(b.dist);
				});
				break;
			case StarFilterSort.NoOfPlanets:
				stars.Sort(
				(StarData a, StarData b) => {
					// Stars with the most planets come first.
					return -a.planets.Count.CompareTo(b.planets.Count);
				});
				break;
			}
		}
		return stars.Count;
	}
	#endregion

	#region toggles
	/// <summary>
	/// Sets every criterion back to the FilterDef defaults and updates the labels at once.
	/// </summary>
	public void Reset() {
		currentFilter = new FilterDef();
		Refresh();
	}
	#endregion

	#region callbacks
	void OnNameSubmitted() {
		// Takes the typed name only when the input is submitted; each later Refresh writes this
		// name back into the input.
		currentFilter.name = btnName.value;
		Refresh();
	}

	public void OnButtonClick(GameObject button) {
		if (btnFilterFor.Equals(button)) {
			// The picker gets the current value as an int and returns the chosen value through the
			// callback. The callback casts it back to the enum and calls Refresh.
			mnuPopupSelect.Select(UIManager.filterFor, (int)currentFilter.filterFor, UIManager.Translate("FilterFor"), true,
				(int value) => {
					currentFilter.filterFor = (FilterFor)value;
					Refresh();
				});
		 } else if (btnSortBy.Equals(button)) {
			// Which sort list is offered depends on filterFor, because planets and stars have
			// separate sort enums.
			if (currentFilter.filterFor == FilterFor.Planet) {
				mnuPopupSelect.Select(UIManager.planetFilterSort, (int)currentFilter.planetSort, UIManager.Translate("lblSort"), true,
					(int value) => {
						currentFilter.planetSort = (PlanetFilterSort)value;
						Refresh();
					});
			} else {
				mnuPopupSelect.Select(UIManager.starFilterSort, (int)currentFilter.starSort, UIManager.Translate("lblSort"), true,
					(int value) => {
						currentFilter.starSort = (StarFilterSort)value;
					Refresh();
					});
			}
		} else if (btnName.Equals(button)) {
		} else if (btnStarClasses.Equals(button)) {
			// Class fields are flag enums, so the picker is given the whole bit mask as one int
			// and returns the new mask.
			mnuPopupSelect.Select(UIManager.starClasses, (int)currentFilter.starClasses, UIManager.Translate("lblStarClasses"), false,
				(int value) => {
					currentFilter.starClasses = (StarClass)value;
					Refresh();
				});
		} else if (btnPlanetClasses.Equals(button)) {
			mnuPopupSelect.Select(UIManager.planetClasses, (int)currentFilter.planetClasses, UIManager.Translate("lblPlanetClasses"), false,
				(int value) => {
					currentFilter.planetClasses = (PlanetMassClass)value;
					Refresh();
				});
		} else if (btnTempClasses.Equals(button)) {
			mnuPopupSelect.Select(UIManager.tempClasses, (int)currentFilter.tempClasses, UIManager.Translate("lblTempClasses"), false,
				(int value) => {
					currentFilter.tempClasses = (PlanetTempClass)value;
					Refresh();
				});
		} else if (btnCompClasses.Equals(button)) {
			mnuPopupSelect.Select(UIManager.compClasses, (int)currentFilter.compClasses, UIManager.Translate("lblCompClasses"), false,
				(int value) => {
					currentFilter.compClasses = (PlanetCompClass)value;
					Refresh();
				});
		} else if (btnAtmosClasses.Equals(button)) {
			mnuPopupSelect.Select(UIManager.atmosClasses, (int)currentFilter.atmosClasses, UIManager.Translate("lblAtmosClasses"), false,
				(int value) => {
					currentFilter.atmosClasses = (PlanetAtmosClass)value;
					Refresh();
				});
		} else if (btnHabClasses.Equals(button)) {
			mnuPopupSelect.Select(UIManager.habClasses, (int)currentFilter.habClasses, UIManager.Translate("lblHabClasses"), false,
				(int value) => {
					currentFilter.habClasses = (PlanetHabClass)value;
					Refresh();
				});
		} else if (btnDiscMehod.Equals(button)) {
			mnuPopupSelect.Select(UIManager.discMethods, (int)currentFilter.discMethods, UIManager.Translate("lblDiscMethods"), false,
				(int value) => {
					currentFilter.discMethods = (PlanetDiscMethod)value;
					Refresh();
				});
		} else if (lblFilter.gameObject.Equals(button)) {
			Refresh();
		} else if (btnClose.Equals(button)) {
			// Cancels by putting back the copy from OnOpen, which undoes every in-place edit made
			// while the window was open.
			currentFilter = prevFilter;
			Refresh();
			Close();
		} else if (btnApply.Equals(button)) {
			// The name is taken from the label. Refresh sets that label from currentFilter.name,
			// which changes only when the input is submitted.
			currentFilter.name = txtName.text;
			Close();
			mnuSpeed.me.Close();
			// Shows the page for the filter's target and reloads it so the filter is applied
			// there.
			if (currentFilter.filterFor == FilterFor.Planet) {
				mnuInfo2.ShowPage(InfoPage.Planets);
			} else {
				mnuInfo2.ShowPage(InfoPage.Stars);
			}
			mnuInfo2.Reload();
		} else if (btnReset.Equals(button)) {
			Reset();
		} else if (btnOpen.Equals(button)) {
			mnuFilterSelect.OpenFilter(
				(string path) => {
					OpenFilter(path);
				});
		} else if (btnSave.Equals(button)) {
			mnuFilterSelect.SaveFilter(filterPath,
				(string path) => {
					SaveFilter(path);
				});
		}
	}

	/// <summary>
	/// The name is read from the label before serializing. isPreset is cleared so a reload keeps
	/// the file's name instead of translating it.
	/// </summary>
	void SaveFilter(string path) {
		try {
			currentFilter.name = txtName.text;
			currentFilter.isPreset = false;
			// The file name becomes the display name; for example, ".../My Filter.xml" gives "My
			// Filter".
			currentFilter.filterName = Path.GetFileNameWithoutExtension(path);
			XmlSerializer mySerializer = new XmlSerializer(typeof(FilterDef));
			StringWriter myWriter = new StringWriter();
			mySerializer.Serialize(myWriter, currentFilter);
			// Writes the whole serialized text in one call, replacing any existing file.
			File.WriteAllText(path, myWriter.ToString());
			filterPath = path;
			NativeAPI.LogDebug("Filter Def saved: " + path);
		} catch (System.Exception ex) {
			// Any error is shown in a message box; Refresh runs whether the save worked or not.
			mnuMsg.Info(ex.Message, UIManager.Translate("OK"));
		}
		Refresh();
	}

	void OpenFilter(string path) {
		try {
			string xml = string.Empty;
			// A bare name with no directory is first looked up among the bundled presets by asset
			// name.
			if (Path.GetDirectoryName(path) == string.Empty) {
				foreach (TextAsset file in GalaxyManager.me.presets) {
					if (file.name == path) {
						xml = file.text;
						break;
					}
				}
			}
			// If no preset matched, or the path has a directory, the text is read from disk
			// instead; a missing file throws and ends up in the catch below.
			if (xml.Length == 0) {
				xml = File.ReadAllText(path);
			}
			XmlSerializer mySerializer = new XmlSerializer(typeof(FilterDef));
			XmlReaderSettings readerSettings = new XmlReaderSettings();
			// With no resolver, the reader does not load external DTDs or entities that the XML
			// refers to.
			readerSettings.XmlResolver = null;
			using (XmlReader reader = XmlReader.Create(new StringReader(xml), readerSettings)) {
				// This replaces currentFilter completely; the copy kept for Close is not changed.
				currentFilter = mySerializer.Deserialize(reader) as FilterDef;
			}
			if (currentFilter.isPreset) {
				// Preset files store English names, which are swapped for the localized text here.
				currentFilter.filterName = TranslatePreset(currentFilter.filterName);
			}
			filterPath = path;
			NativeAPI.LogDebug("Filter Def loaded: " + path);
		} catch (System.Exception ex) {
			mnuMsg.Info(ex.Message, UIManager.Translate("OK"));
		}
		Refresh();
	}

	/// <summary>
	/// Matches a preset's English name without regard to case and returns the localized entry at
	/// the fixed index; for example, "Stars By Name" returns filterPresets[5]. Any other name is
	/// returned unchanged.
	/// </summary>
	public static string TranslatePreset(string name) {
		if (name.ToLower() == "kepler planets") {
			return UIManager.filterPresets[4];
		} else if (name.ToLower() == "new planets") {
			return UIManager.filterPresets[1];
		} else if (name.ToLower() == "planets by discovery") {
			return UIManager.filterPresets[3];
		} else if (name.ToLower() == "planets by name") {
			return UIManager.filterPresets[2];
		} else if (name.ToLower() == "stars by name") {
			return UIManager.filterPresets[5];
		} else if (name.ToLower() == "stars by no of planets") {
			return UIManager.filterPresets[6];
		} else if (name.ToLower() == "possibly earth like") {
			return UIManager.filterPresets[7];
		}
		return name;
	}
	#endregion
}
