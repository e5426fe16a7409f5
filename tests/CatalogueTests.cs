/*
 * Checks the catalogue code inside the test process. Load imports a small CSV table through
 * PRIDETIXData.Import after setting the statics that the import and the filters read, and it also
 * resets mnuFilter.currentFilter. Each test then changes that filter and compares the names
 * mnuFilter returns, joined by Planets or Stars with the home system dropped. The other tests call
 * ImportData, CSVReader and Octree directly. All of this state lives in statics, so the class
 * shares the "statics" xUnit collection with NavigationOrbitTests, and the two never run at the
 * same time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// The catalogue rules in-process: the import, the filters and sorts mnuFilter applies, CSV reading
/// and the star octree.
/// </summary>
[Collection("statics")]
public class CatalogueTests
{
	/// <summary>
	/// The column names the import recognises. Each row of Small gives its values in this order, so
	/// the spectral type is the eighth field and the distance the ninth.
	/// </summary>
	const string Header = "P. Name,P. Zone Class,P. Mass Class,P. Habitable Class,P. Mass (EU),P. Disc. Year,S. Name,S. Type,S. Distance (pc),S. RA (hrs),S. DEC (deg)";

	// Beta b has no mass class (Undefined) and Delta no spectral type (StarClass.None).
	const string Small = Header + "\n"
		+ "Alpha b,Hot,Jovian,NonHabitable,300,2001,Alpha,G2V,10,1,1\n"
		+ "Alpha c,Warm,Terran,Mesoplanet,1,2010,Alpha,G2V,10,1,1\n"
		+ "Beta b,Cold,,Psychroplanet,5,2005,Beta,M4V,3,2,2\n"
		+ "Gamma b,Hot,Neptunian,,20,2015,Gamma,K1V,30,3,3\n"
		+ "Delta b,Warm,Superterran,Mesoplanet,8,2020,Delta,,5,4,4\n";

	/// <summary>
	/// Imports the table as the start does, with the build's version; returns the failure message
	/// or null.
	/// </summary>
	static string Load(string csv, NativeAPIVersionType version = NativeAPIVersionType.Full)
	{
		Language.folder = Path.Combine(AppContext.BaseDirectory, "data", "lang");
		GameObject go = new GameObject("catalogue test");
		// The holder is made inactive before its components are added. The components are used
		// only as the instances the import reaches through NativeAPI.me and GalaxyManager.me.
		go.SetActive(false);
		NativeAPI.me = go.AddComponent<NativeAPICustom>();
		NativeAPI.me.versionType = version;
		// This flag is static, so it is reset before every import and not carried over from an
		// earlier test.
		UIManager.isPlanetsUnlocked = false;
		GalaxyManager.me = go.AddComponent<GalaxyManager>();
		string failed = null;
		// Import is a coroutine, and stepping its enumerator to the end runs the whole import on
		// this thread without engine frames. Only the last callback keeps anything: it stores the
		// failure message, so failed stays null on success.
		IEnumerator import = PRIDETIXData.Import(CSVReader.Import(csv), (v, s) => { }, s => { }, () => { }, s => failed = s);
		while (import.MoveNext()) { }
		// A fresh FilterDef is set after each import, so every test starts unfiltered and sets
		// just the fields it checks.
		mnuFilter.currentFilter = new FilterDef();
		return failed;
	}

	// The built-in home system is left out of the lists these tests compare.
	static string Planets(bool sort = false)
	{
		List<PlanetData> planets;
		mnuFilter.FilterPlanets(out planets, sort);
		// Planets are compared by reference with GalaxyManager.solSystem, so the home system's
		// planets never reach the expected strings.
		return string.Join(", ", planets.Where(p => p.system != GalaxyManager.solSystem).Select(p => p.name));
	}

	static string Stars(bool sort = false)
	{
		List<StarData> stars;
		mnuFilter.FilterStars(out stars, sort);
		return string.Join(", ", stars.Where(s => s.system != GalaxyManager.solSystem).Select(s => s.name));
	}

	[Fact]
	public void Planet_filter_applies_star_class_class_masks_name_and_new_planets_and_a_class_of_0_always_passes()
	{
		Load(Small);
		// Only Alpha is G2V, so G keeps its two planets. Delta has no spectral type and is left
		// out.
		mnuFilter.currentFilter.starClasses = StarClass.G;
		Assert.Equal("Alpha b, Alpha c", Planets());

		mnuFilter.currentFilter = new FilterDef { planetClasses = PlanetMassClass.Terran };
		// Beta b has no mass class, so it passes the Terran mask beside Alpha c.
		Assert.Equal("Alpha c, Beta b", Planets());

		mnuFilter.currentFilter = new FilterDef { habClasses = PlanetHabClass.Mesoplanet };
		// Gamma b has an empty habitability column, so it passes the Mesoplanet mask as well.
		Assert.Equal("Alpha c, Gamma b, Delta b", Planets());

		mnuFilter.currentFilter = new FilterDef { name = "ALPHA" };
		// The name matches regardless of case.
		Assert.Equal("Alpha b, Alpha c", Planets());

		GalaxyManager.me.newPlanets = new List<string> { "Gamma b" };
		mnuFilter.currentFilter = new FilterDef { newPlanets = true };
		Assert.Equal("Gamma b", Planets());
	}

	[Fact]
	public void Star_filter_keeps_a_star_when_one_of_its_planets_passes_the_planet_masks()
	{
		Load(Small);
		// Beta's only planet has no mass class and passes the Jovian mask, which is enough to keep
		// Beta.
		mnuFilter.currentFilter = new FilterDef { filterFor = FilterFor.Star, planetClasses = PlanetMassClass.Jovian };
		Assert.Equal("Alpha, Beta", Stars());
		mnuFilter.currentFilter = new FilterDef { filterFor = FilterFor.Star, starClasses = StarClass.K | StarClass.M };
		Assert.Equal("Beta, Gamma", Stars());
		// The name narrows the class result. Beta and Delta both contain "ta", but Delta has no K
		// or M type.
		mnuFilter.currentFilter.name = "TA";
		Assert.Equal("Beta", Stars());
	}

	/// <summary>
	/// Mass and discovery year run from high to low: 300, 20, 8, 5, 1 and 2020 down to 2001.
	/// Temperature runs Hot, Warm, Cold, with ties in name order.
	/// </summary>
	[Theory]
	[InlineData(PlanetFilterSort.Name, "Alpha b, Alpha c, Beta b, Delta b, Gamma b")]
	[InlineData(PlanetFilterSort.PlanetCls, "Beta b, Alpha c, Delta b, Alpha b, Gamma b")]
	[InlineData(PlanetFilterSort.Mass, "Alpha b, Gamma b, Delta b, Beta b, Alpha c")]
	[InlineData(PlanetFilterSort.DiscYear, "Delta b, Gamma b, Alpha c, Beta b, Alpha b")]
	[InlineData(PlanetFilterSort.TempCls, "Alpha b, Gamma b, Alpha c, Delta b, Beta b")]
	public void Planets_sort_by_the_filter_key(PlanetFilterSort sort, string expected)
	{
		Load(Small);
		mnuFilter.currentFilter.planetSort = sort;
		Assert.Equal(expected, Planets(true));
	}

	/// <summary>
	/// StartsWith is used because only Alpha, with two planets, has a fixed place in the
	/// planet-count sort; the other stars tie at one. Distances rise 3, 5, 10, 30 pc.
	/// </summary>
	[Theory]
	[InlineData(StarFilterSort.Name, "Alpha, Beta, Delta, Gamma")]
	[InlineData(StarFilterSort.StarCls, "Alpha, Gamma, Beta, Delta")]
	[InlineData(StarFilterSort.Dist, "Beta, Delta, Alpha, Gamma")]
	[InlineData(StarFilterSort.NoOfPlanets, "Alpha")]
	public void Stars_sort_by_the_filter_key(StarFilterSort sort, string expected)
	{
		Load(Small);
		mnuFilter.currentFilter.starSort = sort;
		Assert.StartsWith(expected, Stars(true));
	}

	[Fact]
	public void Import_rejects_a_table_with_an_unknown_header_column()
	{
		Load(Small);
		// S. Colour is not a known column, so the second import fails.
		Assert.Equal("failed", Load("P. Name,S. Name,S. Colour\nX b,X,red\n"));
		// The earlier catalogue stays: the home system's eight planets and the table's five.
		Assert.Equal(13, GalaxyManager.planets.Count);
	}

	[Fact]
	public void Import_keeps_the_surface_pressure_and_the_primary_habitability_columns_apart()
	{
		// Two distinct values, 0.9 and 0.7, make it plain if either column fills the other's
		// field.
		Load("P. Name,P. Surf Press (EU),P. SPH,S. Name,S. Distance (pc),S. RA (hrs),S. DEC (deg)\nX b,0.9,0.7,X,5,1,1\n");
		PlanetData planet = GalaxyManager.planets.Last();
		Assert.Equal((0.9f, 0.7f), (planet.surfPressure, planet.habPrimary));
	}

	[Theory]
	[InlineData(NativeAPIVersionType.Full, 1012)]
	[InlineData(NativeAPIVersionType.Free, 12)]
	public void Builds_other_than_Full_read_1000_rows_fewer(NativeAPIVersionType version, int planets)
	{
		StringBuilder csv = new StringBuilder("P. Name,S. Name,S. Distance (pc),S. RA (hrs),S. DEC (deg)\n");
		// 1004 rows over seven stars, Star 1 to Star 7. Full keeps them all plus the home system's
		// eight planets (1012); Free keeps 4 plus 8 (12).
		for (int i = 0; i < 1004; i++) csv.AppendFormat("P{0},Star {1},{1},1,1\n", i, i % 7 + 1);
		Load(csv.ToString(), version);
		Assert.Equal(planets, GalaxyManager.planets.Count);
	}

	[Fact]
	public void Import_rows_share_a_star_by_name_and_a_star_that_cannot_be_placed_is_skipped_and_counted_once()
	{
		// ImportData keeps its lists in statics, so they are cleared before the rows go in and
		// again at the end.
		ImportData.Reset();
		List<FieldFormat> fields = new List<FieldFormat>
		{
			new PlanetFieldFormat("P. Name", PlanetField.Name, ImportUnits.None),
			new StarFieldFormat("S. Name", StarField.Name, ImportUnits.None),
			new StarFieldFormat("S. Distance (pc)", StarField.Dist, ImportUnits.PC),
			new StarFieldFormat("S. RA (hrs)", StarField.RA, ImportUnits.Deg),
			new StarFieldFormat("S. DEC (deg)", StarField.Dec, ImportUnits.Deg),
		};
		string[][] rows =
		{
			new[] { "P. Name", "S. Name", "S. Distance (pc)", "S. RA (hrs)", "S. DEC (deg)" },
			new[] { "A b", "A", "5", "1", "2" },
			new[] { "A c", "A", "5", "1", "2" },
			new[] { "B b", "B", "5", "1", "2" },
			new[] { "C b", "C", "", "1", "2" },
			new[] { "C c", "C", "7", "", "2" },
			new[] { "D b", "D", "6", "1" },
			new[] { "", "A", "5", "1", "2" },
		};
		// The header goes in as row 0 and adds no star or planet.
		for (int i = 0; i < rows.Length; i++) ImportData.ImportFields(i, rows[i], fields);

		// The home system comes first, built in.
		Assert.Equal(new[] { "Sol", "A", "B" }, ImportData.stars.Select(s => s.name));
		Assert.Equal(new[] { "A b", "A c" }, ImportData.stars[1].planets.Select(p => p.name));
		// The count is the eight home planets plus A b, A c and B b. C lacks a distance and then
		// an RA, D's row lacks a declination, and the last row has no planet name.
		Assert.Equal(11, ImportData.planets.Count);
		// C is counted once even though both of its rows fail. D adds the second count.
		Assert.Equal(2, ImportData.starStatsMissing);
		// A and B stand at the same place, so they form one system.
		Assert.Equal(2, ImportData.systems.Count);
		Assert.Equal(2, ImportData.systems[1].stars.Count);
		ImportData.Reset();
	}

	[Fact]
	public void CSV_reader_handles_quotes_escaped_quotes_commas_and_line_breaks_inside_quotes_and_crlf()
	{
		// The input holds a quoted comma, doubled quotes, a line break inside quotes, an empty
		// field, CRLF ends and a last row with no line end.
		List<string[]> rows = CSVReader.Import("a,\"b, c\",\"say \"\"hi\"\"\"\r\n\"two\nlines\",,x\r\nlast,row");
		Assert.Equal(3, rows.Count);
		Assert.Equal(new[] { "a", "b, c", "say \"hi\"" }, rows[0]);
		Assert.Equal(new[] { "two\nlines", "", "x" }, rows[1]);
		Assert.Equal(new[] { "last", "row" }, rows[2]);
		// A trailing line break adds no empty row.
		Assert.Single(CSVReader.Import("one\n"));
	}

	[Fact]
	public void Octree_range_query_returns_the_nearest_first_at_most_max_and_null_when_none()
	{
		// A fixed seed gives the same 60 points on every run.
		System.Random random = new System.Random(7);
		Octree tree = new Octree(-10, -10, -10, 10, 10, 10, 3);
		List<StarData> stars = new List<StarData>();
		for (int i = 0; i < 60; i++)
		{
			StarData star = new StarData { name = "S" + i };
			star.pos3D = new Vector3((float)random.NextDouble() * 20 - 10, (float)random.NextDouble() * 20 - 10, (float)random.NextDouble() * 20 - 10);
			stars.Add(star);
			tree.AddNode(star.pos3D, star);
		}
		foreach (Vector3 at in new[] { Vector3.zero, new Vector3(9, -9, 5), new Vector3(-3, 4, -8) })
		{
			// The brute-force answer: every star within 5 units (squared distance 25), nearest
			// first.
			List<StarData> inRange = stars.Where(s => (s.pos3D - at).sqrMagnitude <= 25f).OrderBy(s => (s.pos3D - at).sqrMagnitude).ToList();
			// The tree answers null when nothing is in range, so null becomes an empty list before
			// comparing. A cap of 4 must give the four nearest, and a cap of 100 must give all of
			// them.
			Assert.Equal(inRange.Take(4), tree.GetNodesBySqrMagnitude(at, 25f, 4) ?? new List<StarData>());
			Assert.Equal(inRange, tree.GetNodesBySqrMagnitude(at, 25f, 100) ?? new List<StarData>());
		}
		// A point far outside the tree's bounds gets null, not an empty list.
		Assert.Null(tree.GetNodesBySqrMagnitude(new Vector3(50, 50, 50), 1f, 5));
	}
}
