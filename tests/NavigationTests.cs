/*
 * Drives the built app through AppRun for start, flights, camera gestures, speed and free flight.
 * It reads the state each screen prints and, with --debug, the traced state changes. States and
 * Angles pull these values out in order, so assertions compare whole sequences.
 * NavigationOrbitTests instead runs in-process: it sets GalaxyManager.me and SystemManager
 * statics, steps the simulation directly and restores them in finally.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Start, flights, the orbit camera, simulation speed and free flight, driven as a user would.
/// </summary>
public class NavigationTests
{
	// The first run opens the language chooser, whose blocker swallows taps until a language is chosen.
	const string Ready = "wait 3\nclick English\n";

	static string[] States(string output)
	{
		// Yields one entry per printed state, so four screens give four states.
		return Regex.Matches(output, @"state: (\w+);").Select(m => m.Groups[1].Value).ToArray();
	}

	static string[] Angles(string output)
	{
		// Each match is a pair: the first value comes from horizontal swipes and the second from
		// vertical ones.
		return Regex.Matches(output, @"angles (\S+ \S+)").Select(m => m.Groups[1].Value).ToArray();
	}

	[Fact]
	public void Start_imports_the_catalogue_parks_at_the_home_system_and_asks_the_language_only_on_the_first_run()
	{
		string data = AppRun.NewFolder();
		// Only a wait comes before the screen, so the chooser is still open when the screen is
		// printed.
		string first = AppRun.RunIn(data, "wait 3\nscreen\nclick English");
		Assert.Contains("windows: mnuLanguage", first);
		Assert.Contains("state: Starfield; system: Sol; target: StarfieldTarget2", first);
		Assert.Contains("Tags/Proxima Centauri/lblCaption: Proxima Centauri", first);
		Assert.Contains("Analytics: event New install", first);

		// The same data folder again: the language choice and the install are remembered there.
		string second = AppRun.RunIn(data, "wait 3\nscreen");
		Assert.DoesNotContain("mnuLanguage", second);
		Assert.DoesNotContain("New install", second);
		Assert.Contains("state: Starfield; system: Sol;", second);

		// The Free build reads 1000 rows fewer than the shipped catalogue holds: the home system alone.
		string free = AppRun.Run("wait 3\nscreen\nclick English\ntap Sol\nwait 6\nclick mnuMain/btnInfo\nscreen", "--version", "Free");
		Assert.Contains("windows: mnuLanguage", free);
		Assert.DoesNotContain("Tags/Proxima Centauri/", free);
		// Tapping Sol and opening its info shows the home planets.
		Assert.Contains("state: ArrivedAtSystem; system: Sol;", free);
		Assert.Contains("lblData: Earth, Warm Terran", free);
	}

	[Fact]
	public void Tapping_a_star_and_a_planet_flies_in_and_Back_zooms_out_one_step_at_a_time()
	{
		string output = AppRun.Run(Ready + "tap Sol\nwait 6\nscreen\ntap Earth\nwait 10\nscreen\n"
			+ "click mnuMain/btnBack\nwait 5\nscreen\nclick mnuMain/btnBack\nwait 5\nscreen", "--debug");
		Assert.Equal(new[] { "ArrivedAtSystem", "InSystem", "ArrivedAtSystem", "Starfield" }, States(output));
		Assert.Contains("system: Sol; target: Earth", output);
		// The distance the camera reports inside the system, with its limits.
		Assert.Contains("distance 200 (100 to 1000)", output);
		string[] changes = Regex.Matches(output, @"state changed to (\w+)").Select(m => m.Groups[1].Value).ToArray();
		// Each flight passes through its in-between states. The first Back leaves the system view,
		// and the second departs to the starfield.
		Assert.Equal(new[] { "TravellingToSystem", "ArrivingAtSystem", "ArrivedAtSystem", "EnteringSystem", "InSystem",
			"LeavingSystem", "ArrivedAtSystem", "DepartingSystem", "Starfield" }, changes);
	}

	[Fact]
	public void Swipe_turns_and_pinch_zooms_the_orbit_camera()
	{
		string output = AppRun.Run(Ready + "screen\nswipe 90 0\nwait 1\nscreen\nswipe 0 -30\npinch 60\nwait 1\nscreen\nswipe 0 600\nscreen");
		// Only the pinch changes the distance, from 4 to 6; the swipes leave it alone.
		Assert.Equal(new[] { 4f, 4f, 6f, 6f }, Regex.Matches(output, @"distance (\S+) \(2 to 20\)").Select(m => float.Parse(m.Groups[1].Value)));
		// Turn and tilt: 90 and -30 pixels at 10 degrees per pixel-second over a 1/30 s frame; a
		// long swipe stops one 10-pixel step past the 60 degree tilt limit.
		Assert.Equal(new[] { 0f, 0f, 30f, 0f, 30f, -10f, 30f, 63.3f }, Angles(output).SelectMany(a => a.Split(' ')).Select(float.Parse));
	}

	[Fact]
	public void Speed_slider_sets_the_speed_backwards_too_and_Reset_returns_to_real_time()
	{
		string output = AppRun.Run(Ready + "click mnuMain/btnSpeed\nscreen\nslide mnuSpeed/sldSimSpeed 0.1\nscreen\n"
			+ "slide mnuSpeed/sldSimSpeed 0.7\nscreen\nclick mnuSpeed/btnReset\nscreen");
		// The slider at 0.1 gives four weeks backwards and at 0.7 one day forwards; Reset goes
		// back to Realtime.
		Assert.Equal(new[] { "Realtime", "MinusFourWeeks", "OneDay", "Realtime" },
			Regex.Matches(output, @"speed: (\w+);").Select(m => m.Groups[1].Value).ToArray());
		Assert.Contains("mnuSpeed/lblSimSpeed: -4 weeks per second", output);
		Assert.Contains("mnuSpeed/lblSimSpeed: +1 day per second", output);
		// Real time shows on the first screen and again after Reset.
		Assert.Equal(2, Regex.Matches(output, "mnuSpeed/lblSimSpeed: Real time").Count);
	}

	[Fact]
	public void Free_flight_moves_and_steers_the_camera_and_its_toolbar_opens_the_menus()
	{
		// btnHome turns free flight on and btnFlight turns it off. With the flight speed slider at
		// 1, the six-second wait carries the camera forward while the swipe steers it.
		string output = AppRun.Run(Ready + "tap Sol\nwait 6\nclick mnuMain/btnHome\nscreen\nclick mnuFlightMode/btnFlight\nkey Escape\nwait 5\n"
			+ "click mnuMain/btnHome\nscreen\nclick mnuFlightMode/btnFlight\nscreen\n"
			+ "click mnuMain/btnHome\nslide mnuFlightMode/sldSpeed 1\nswipe 60 0\nwait 6\ntap Sol\nclick mnuFlightMode/btnInfo\nscreen\n"
			+ "click mnuFlightMode/btnFilter\nscreen\nclick mnuFilter/btnClose\nclick mnuFlightMode/btnFlight\nscreen");
		// Skip(2) drops the text before the first screen and the first screen itself, which is
		// checked through the whole output instead. So screens[0] is the second screen.
		string[] screens = output.Split("> screen").Skip(2).ToArray();
		// A system just arrived at allows free flight too.
		Assert.Contains("state: ArrivedAtSystem; system: Sol; target: StarfieldTarget2; speed: Realtime; flight mode: on", output);
		Assert.Contains("flight mode: on", screens[0]);
		// In flight the flight toolbar replaces the main one, so Back is gone.
		Assert.Contains("buttons: mnuFlightMode/btnFlight mnuFlightMode/btnInfo mnuFlightMode/btnList", screens[0]);
		Assert.DoesNotContain("mnuMain/btnBack", screens[0]);
		Assert.Contains("flight mode: off", screens[1]);
		Assert.Contains("Tags/Sol/lblCaption", screens[1]);
		// Six seconds at full speed carry the camera past the home star, so its tag is behind it.
		Assert.Contains("windows: mnuInfo2", screens[2]);
		Assert.Contains("mnuInfo2/lblSystemName: Sol", screens[2]);
		Assert.DoesNotContain("Tags/Sol/lblCaption", screens[2]);
		// Sol is behind the camera now, so the tap finds nothing.
		Assert.Contains("error: nothing to tap named Sol", output);
		Assert.Contains("mnuFilter/lblFilter", screens[3]);
		Assert.Contains("flight mode: off", screens[4]);
		// Leaving flight brings back the main toolbar with Back.
		Assert.Contains("mnuMain/btnBack", screens[4]);
		string[] angles = Angles(output);
		// The swipe made during flight changed the printed camera angles.
		Assert.NotEqual(angles[1], angles[4]);
	}

	[Fact]
	public void A_flight_request_while_a_step_runs_is_dropped_and_queued_steps_run_in_order()
	{
		// Tau Ceti is tapped while the flight to Proxima Centauri runs, so that request is dropped
		// and the camera ends at Proxima.
		string output = AppRun.Run(Ready + "tap \"Proxima Centauri\"\ntap \"Tau Ceti\"\nwait 8\nscreen\n"
			+ "tap \"Proxima Centauri b\"\nwait 10\nclick mnuMain/btnList\nclick wrpItems/C\ntap \"Proxima Centauri d\"\nwait 15\nscreen", "--debug");
		Assert.Contains("NavigateTo(System): Waiting on FlyToSystem", output);
		Assert.Contains("state: ArrivedAtSystem; system: Proxima Centauri;", output);
		// The Proxima Centauri d tap arrives while the zoom-out for the list pick is running.
		Assert.Contains("NavigateTo(Planet): Waiting on ZoomOut", output);
		// From inside a system a planet of another one takes two zoom-outs and a flight.
		string after = output.Substring(output.IndexOf("NavigateTo(Planet): 51 Pegasi b"));
		// Distinct drops repeated states and keeps the order in which they first appear.
		string[] changes = Regex.Matches(after, @"state changed to (\w+)").Select(m => m.Groups[1].Value).Distinct().ToArray();
		Assert.Equal(new[] { "LeavingSystem", "ArrivedAtSystem", "DepartingSystem", "Starfield", "TravellingToSystem", "ArrivingAtSystem" }, changes);
		Assert.Contains("state: ArrivedAtSystem; system: 51 Pegasi;", after);
	}

	[Fact]
	public void Escape_asks_to_quit_in_the_starfield_and_acts_as_Back_elsewhere()
	{
		// From an arrived system, Escape goes back to the starfield without a message. The second
		// Escape, now in the starfield, asks to quit.
		string output = AppRun.Run(Ready + "tap Sol\nwait 6\nkey Escape\nwait 1\nscreen\nkey Escape\nwait 1\nscreen");
		string[] screens = output.Split("> screen").Skip(1).ToArray();
		Assert.Contains("state: Starfield;", screens[0]);
		Assert.DoesNotContain("mnuMsg", screens[0]);
		Assert.Contains("mnuMsg/lblMsg: Do you really want to quit?", screens[1]);
		Assert.Contains("state: Starfield;", screens[1]);
	}

	[Fact]
	public void Pinch_cannot_zoom_the_orbit_camera_past_its_limits()
	{
		// A pinch of 5000 asks for far more than the range allows; a positive pinch zooms out.
		string output = AppRun.Run(Ready + "pinch 5000\nscreen\npinch -5000\nscreen");
		Assert.Contains("distance 20 (2 to 20)", output);
		Assert.Contains("distance 2 (2 to 20)", output);
	}

	[Fact]
	public void The_speed_is_saved_for_the_next_run_and_every_flight_resets_it_to_real_time()
	{
		string data = AppRun.NewFolder();
		// The flight to Sol resets the speed the slider set.
		string first = AppRun.RunIn(data, Ready + "click mnuMain/btnSpeed\nslide mnuSpeed/sldSimSpeed 0.9\nscreen\ntap Sol\nscreen");
		Assert.Equal(new[] { "FourWeeks", "Realtime" }, Regex.Matches(first, @"speed: (\w+);").Select(m => m.Groups[1].Value).ToArray());
		// This run only sets the slider to 0, three months backwards, and quits, and the speed is
		// saved.
		AppRun.RunIn(data, "click mnuMain/btnSpeed\nslide mnuSpeed/sldSimSpeed 0");
		// Read back at once; the start's flight to the home system, a second later, resets it.
		string second = AppRun.RunIn(data, "screen\nwait 3\nscreen");
		Assert.Equal(new[] { "MinusThreeMonths", "Realtime" }, Regex.Matches(second, @"speed: (\w+);").Select(m => m.Groups[1].Value).ToArray());
	}
}

/// <summary>
/// Runs the orbit step in-process on shared statics, so it joins the "statics" collection with
/// CatalogueTests.
/// </summary>
[Collection("statics")]
public class NavigationOrbitTests
{
	[Fact]
	public void Planets_orbit_forwards_at_a_positive_speed_backwards_at_a_negative_one_and_barely_at_real_time()
	{
		GameObject holder = new GameObject("GalaxyManager");
		// The holder is inactive; its component serves only as GalaxyManager.me, with a camera in
		// cam3D.
		holder.SetActive(false);
		GalaxyManager.me = holder.AddComponent<GalaxyManager>();
		GalaxyManager.me.cam3D = new GameObject("Camera").AddComponent<Camera>();
		Body body = new GameObject("Planet").AddComponent<Body>();
		PlanetData planet = new PlanetData();
		planet.name = "Planet";
		planet.period = 365.25f;
		planet.ecc = 0.2f;
		// UpdateSim moves the bodies in SystemManager.bodies, and the finally block takes this one
		// out again.
		SystemManager.bodies.Add(body);
		try
		{
			// A frame sets the step; each UpdateSim is then one physics step of it.
			Engine.Frame(1f / 30f);
			Vector3 After(SimSpeed speed, int steps)
			{
				// The same seed before every Init starts the body from the same place on each
				// call.
				UnityEngine.Random.seed = 7;
				body.Init(planet, null, 10f, 1f);
				SystemManager.simSpeed = speed;
				// 60 steps of 1/30 s make two seconds, which at OneWeek is two weeks of orbit.
				for (int i = 0; i < steps; i++) SystemManager.UpdateSim();
				return body.transform.localPosition;
			}
			Vector3 start = After(SimSpeed.Realtime, 0);
			// Two weeks of a one-year orbit turn it by about 14 degrees; the sign of the turn is the direction.
			float forward = Vector3.Cross(start, After(SimSpeed.OneWeek, 60)).y;
			float backward = Vector3.Cross(start, After(SimSpeed.MinusOneWeek, 60)).y;
			float slower = Vector3.Cross(start, After(SimSpeed.OneDay, 60)).y;
			// Both directions must turn clearly and in opposite ways. One day per second must turn
			// the same way as one week, but by less than a third as much.
			Assert.True(Mathf.Abs(forward) > 1f && Mathf.Abs(backward) > 1f);
			Assert.True(forward * backward < 0);
			Assert.True(forward * slower > 0 && Mathf.Abs(slower) < Mathf.Abs(forward) / 3);
			// Two seconds at real time move the body by less than 0.0001.
			Assert.True(Vector3.Distance(start, After(SimSpeed.Realtime, 60)) < 0.0001f);
		}
		finally
		{
			// The statics are restored because other tests in the collection read them.
			SystemManager.bodies.Remove(body);
			SystemManager.simSpeed = SimSpeed.Realtime;
			GalaxyManager.me = null;
		}
	}
}
