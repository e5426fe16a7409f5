/*
 * Runs app startup and then moves the camera between the starfield, star systems and their bodies.
 * Start waits for NativeAPI, then OnReady polls every half second until the other subsystems
 * report ready. It then imports the default CSV data, builds the star octree and navigates to the
 * sol system. Each navigation request becomes a list of NavigationAction steps in the static
 * actions list, and a request is accepted only while that list is empty. DoNavigation runs the
 * step at the head, and that step's completion callback calls NavigationDone, which removes it and
 * starts the next. The state property decides which steps can run and which callbacks act.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class GalaxyManager : MonoBehaviour
{
	public static List<SystemData> systems = new List<SystemData>();
	public static List<StarData> stars = new List<StarData>();
	public static List<PlanetData> planets = new List<PlanetData>();

	public static float galaxyPosScale = 100.0f; //factor to scale raw csv data positions by
	public static float galaxyRadius;

	private static GalaxyState _state = GalaxyState.Starfield;
	/// <summary>
	/// Every assignment, even of an unchanged value, refreshes the flight-mode UI and logs the new
	/// state.
	/// </summary>
	public static GalaxyState state { 
		get { return _state; }
		set {
			_state = value;
			UIManager.UpdateFlightMode();
			NativeAPI.LogDebug("GalaxyManager.state changed to "+value);
		}
	} 

	public List<TextAsset> presets = new List<TextAsset>();

	public SGT_Starfield objStarfield;
	public TextAsset defaultData;
	public TextAsset starStatsData;
	public TextAsset newPlanetsData;
	/// <summary>
	/// Filled in Awake from newPlanetsData, with one entry per non-empty line.
	/// </summary>
	public List<string> newPlanets = new List<string>();

	/// <summary>
	/// While true, FlyToSystem takes a shortcut with no arrival animation, and
	/// NavigateTo(SystemData) flies even to the current system.
	/// </summary>
	public static bool isFirstFlight = true;
	public Camera cam3D;
	public static Octree starsTree;
	public static SystemData currentSystem;
	public UIRoot root;
	/// <summary>
	/// Written by the arrival and departure animations and read every frame by Update for the orbit
	/// rings.
	/// </summary>
	public static float starfieldScale = 0;
	public static float starfieldMultiplier = 50;
	public static Vector4 starfieldTarget = Vector4.zero;
	/// <summary>
	/// Holds the distance returned by OrbitCam.SetTarget when a zoom starts. OnTravellingToPlanet
	/// and OnLeavingBody divide the remaining distance by it to get a 0 to 1 factor.
	/// </summary>
	private static float zoomDist;
	public static SystemData solSystem;

	/// <summary>
	/// The two starfield targets take turns, so FlyToSystem can always aim the camera at an object
	/// other than its current destination.
	/// </summary>
	public GameObject objStarfieldTarget1;
	public GameObject objStarfieldTarget2;
	public static bool isStarfieldExpanded;
	private static float planetDistance;

	public Material habZoneMat;
	public static List<TaggableData> waypoints = new List<TaggableData>();

	/// <summary>
	/// The step at index 0 is the one running. Only NavigationDone removes it, so a step whose
	/// callback never fires blocks all later requests.
	/// </summary>
	public static List<NavigationAction> actions = new List<NavigationAction>();

	void Awake()
	{
		// The static methods all reach instance fields through me, so it is set before anything
		// else.
		me = this;
		// Both separators are given so that LF and CRLF files yield the same lines;
		// RemoveEmptyEntries drops blank lines.
		string[] arrLines = me.newPlanetsData.text.Split(new []{"\n", "\r\n"}, System.StringSplitOptions.RemoveEmptyEntries);
		me.newPlanets = arrLines.ToList();
	}

	private float start;

	void Start()
	{
		// OnReady measures elapsed time from here when it reports slow startup.
		start = Time.time;

		// The handler is subscribed before Init, so it still runs if Init raises onReady at once.
		NativeAPI.onReady += OnNativeAPIReady;
		NativeAPI.Init();
	}

	private void OnNativeAPIReady()
	{
		NativeAPI.LogView("Start");
		NativeAPI.UpdateMoreApps();

		// Calls OnReady by name after 1 second and then every 0.5 seconds, until OnReady cancels
		// it.
		InvokeRepeating("OnReady", 1.0f, 0.5f);
	}

	public void OnReady()
	{
		float dt = Time.time - start;
		// Once more than 5 seconds have passed, each poll logs the dependencies still pending, for
		// example "Waiting 6.5: TagManager, mnuInfo2".
		if (dt > 5) {
			List<string> waiting = new List<string>();
			if (!SystemManager.isReady) {
				waiting.Add("SystemManager");
			}
			if (!TagManager.isReady) {
				waiting.Add("TagManager");
			}
			if (!NativeAPI.isReady) {
				waiting.Add("NativeAPI");
			}
			if (!mnuInfo2.isReady) {
				waiting.Add("mnuInfo2");
			}
			if (!NativeAPI.spaceFeed.isReady) {
				waiting.Add("NativeAPI.spaceFeed");
			}
			Debug.LogWarning("GalaxyManager.OnReady: Waiting "+dt.ToString("0.0")+": "+string.Join(", ", waiting.ToArray()));
		}
		// If any dependency is still not ready, the poll ends here and runs again half a second
		// later.
		if (!SystemManager.isReady) return;
		if (!TagManager.isReady) return;
		if (!NativeAPI.isReady) return;
		if (!mnuInfo2.isReady) return;
		if (!NativeAPI.spaceFeed.isReady) return;
		// Polling is cancelled before the work below, so that work runs only once.
		CancelInvoke("OnReady");
		NativeAPI.LogDebug("GalaxyManager.OnReady: app ready");
		UIManager.UpdateUnlocks();

		if (NativeAds.isAdsEnabled)
			NativeAds.Init(() => {
				NativeAds.CacheInterstitial();
				UIManager.UpdateUnlocks();
			});

		CancelInvoke("OnReady");
		if (solSystem != null)
			NavigateTo(solSystem);

		Splash.Hide();

		SoundManager.PlayConnection(Application.loadedLevelName, false);

		// The default data is parsed into CSV rows and imported. OnFirstImportComplete runs
		// whether the import succeeds or fails.
		List<string[]> data = CSVReader.Import(me.defaultData.text);
		GalaxyManager.ImportData(data, OnFirstImportComplete);
	}

	public void OnFirstImportComplete()
	{
		if (NativeAPI.spaceFeed.feedData.Count > 0)
		{
			UIManager.ShowFeed(me.name);
			if (!Settings.me.isLanguageSet) {
				mnuLanguage.me.Open(true);
			}
		}
		else if (!Settings.me.isLanguageSet)
		{
			mnuLanguage.me.Open(true);
		}

		// This runs after a failed import too, because both import callbacks call onComplete.
		NavigateTo (solSystem);
	}

	public static void ImportData(List<string[]> data, System.Action onComplete = null)
	{
		mnuProgress.Show (false);

		// Runs the import as a coroutine, which reports progress and messages to the progress
		// window as it goes.
		me.StartCoroutine (PRIDETIXData.Import (data, me.OnImportProgress, me.OnImportMessage, () => {
			// The size returned by Generate sets the octree bounds to a cube from -size to size on
			// each axis, and every star is added at its pos3D.
			float size = me.objStarfield.Generate();
			starsTree = new Octree(-size, -size, -size, size, size, size, systems.Count);
			foreach (StarData star in stars) {
				starsTree.AddNode(star.pos3D, star);
			}
			// The info menu is reloaded only after the octree exists.
			mnuInfo2.Reload();
			mnuProgress.me.Close();
			if (onComplete != null) onComplete();
		}, (string msg) => {
			// On failure the bar is set to full with the error message.
			mnuProgress.SetProgress(1.0f, msg);
			// Opened without its button, the window would stay up for good; OK lets the failure be read and closed.
			mnuProgress.me.EnableButton(true);
			// onComplete still runs so that startup can go on without the data.
			if (onComplete != null) onComplete();
		}));
	}

	public void OnImportProgress(float value, string caption)
	{
		mnuProgress.SetProgress (value, caption);
	}

	public void OnImportMessage(string msg)
	{
		mnuProgress.AddMessage (msg);
	}

	public static SystemData FindSystem(StarData star)
	{
		return null;
	}

	/// <summary>
	/// Linear scan that returns the first star with the same name, or null if none matches. The
	/// argument must not be null.
	/// </summary>
	public static StarData FindStar(StarData star) {
		foreach (StarData s in stars) {
			if (s.name == star.name) return s;
		}
		return null;
	}

	/// <summary>
	/// Turns the current state into steps. For example, from InSystem in another system it queues
	/// ZoomOut, ZoomOut and FlyToSystem. The first ZoomOut ends at ArrivedAtSystem via OnLeftBody,
	/// and the second ends at Starfield, which FlyToSystem requires. That sequence stops at the
	/// system, so the planet itself needs a later request.
	/// </summary>
	public static void NavigateTo(PlanetData planet)
	{
		if (actions.Count > 0) {
			NativeAPI.LogDebug ("NavigateTo(Planet): Waiting on " + actions [0].type);
			return;
		}
		NativeAPI.LogDebug ("NavigateTo(Planet): " + planet.name);

		switch (state) {
		case GalaxyState.Starfield: 
			// Reached from the starfield only through FlyToSystem, the current system's too (FlyToBody
			// needs the system entered, and its bodies may be cleared). A second request reaches the planet.
			actions.Add (new NavigationAction (ActionType.FlyToSystem, planet.system));
			break;
		case GalaxyState.TravellingToSystem: 
		case GalaxyState.ArrivingAtSystem: 
		case GalaxyState.ArrivedAtSystem: 
			// currentSystem is assumed to be set in every state past Starfield.
			if (!currentSystem.Equals (planet.system)) {
				actions.Add (new NavigationAction (ActionType.ZoomOut, null));
				actions.Add (new NavigationAction (ActionType.FlyToSystem, planet.system));
			} else {
				Body body = SystemManager.planetBodies [planet];
				// If the camera is already heading to this body, nothing is queued and
				// DoNavigation only refreshes the UI.
				if (OrbitCam.me.camDstObject != body.gameObject) {
					actions.Add (new NavigationAction (ActionType.FlyToPlanet, planet));
				}
			}
			break;
		case GalaxyState.EnteringSystem: 
		case GalaxyState.InSystem: 
			if (!currentSystem.Equals (planet.system)) {
				actions.Add (new NavigationAction (ActionType.ZoomOut, null));
				actions.Add (new NavigationAction (ActionType.ZoomOut, null));
				actions.Add (new NavigationAction (ActionType.FlyToSystem, planet.system));
			} else {
				Body body = SystemManager.planetBodies [planet];
				if (OrbitCam.me.camDstObject != body.gameObject) {
					actions.Add (new NavigationAction (ActionType.FlyToPlanet, planet));
				}
			}
			break;
		// Requests made while leaving or departing are ignored.
		case GalaxyState.LeavingSystem: 
		case GalaxyState.DepartingSystem: 
			break;
		}
		DoNavigation ();
	}

	/// <summary>
	/// Follows the same state rules as the planet overload, but ends with FlyToStar and looks the
	/// body up in starBodies.
	/// </summary>
	public static void NavigateTo(StarData star)
	{
		if (actions.Count > 0) {
			NativeAPI.LogDebug ("NavigateTo(Star): Waiting on " + actions [0].type);
			return;
		}
		NativeAPI.LogDebug ("NavigateTo(Star): " + star.name + ", " + state);

		switch (state) {
		case GalaxyState.Starfield: 
			actions.Add (new NavigationAction (ActionType.FlyToSystem, star.system));
			break;
		case GalaxyState.TravellingToSystem: 
		case GalaxyState.ArrivingAtSystem: 
		case GalaxyState.ArrivedAtSystem: 
			if (!currentSystem.Equals (star.system)) {
				actions.Add (new NavigationAction (ActionType.ZoomOut, null));
				actions.Add (new NavigationAction (ActionType.FlyToSystem, star.system));
			} else {
				Body body = SystemManager.starBodies [star];
				if (OrbitCam.me.camDstObject != body.gameObject) {
					actions.Add (new NavigationAction (ActionType.FlyToStar, star));
				}
			}
			break;
		case GalaxyState.EnteringSystem: 
		case GalaxyState.InSystem: 
			if (!currentSystem.Equals (star.system)) {
				actions.Add (new NavigationAction (ActionType.ZoomOut, null));
				actions.Add (new NavigationAction (ActionType.ZoomOut, null));
				actions.Add (new NavigationAction (ActionType.FlyToSystem, star.system));
			} else {
				Body body = SystemManager.starBodies [star];
				if (OrbitCam.me.camDstObject != body.gameObject) {
					actions.Add (new NavigationAction (ActionType.FlyToStar, star));
				}
			}
			break;
		case GalaxyState.LeavingSystem: 
		case GalaxyState.DepartingSystem: 
			break;
		}
		DoNavigation ();
	}
				
	/// <summary>
	/// While isFirstFlight is true, the current system is flown to again. From LeavingSystem one
	/// ZoomOut is enough before FlyToSystem. From DepartingSystem FlyToSystem alone is queued,
	/// because the departure already ends in Starfield.
	/// </summary>
	public static void NavigateTo(SystemData system)
	{
		if (actions.Count > 0) {
			NativeAPI.LogDebug ("NavigateTo(System): Waiting on " + actions [0].type);
			return;
		}
		NativeAPI.LogDebug ("NavigateTo(System): " + system.name);

		switch (state) {
		case GalaxyState.Starfield: 
			actions.Add (new NavigationAction (ActionType.FlyToSystem, system));
			break;
		case GalaxyState.TravellingToSystem: 
		case GalaxyState.ArrivingAtSystem: 
		case GalaxyState.ArrivedAtSystem: 
			if (isFirstFlight || !currentSystem.Equals(system)) {
				actions.Add (new NavigationAction (ActionType.ZoomOut, null));
				actions.Add (new NavigationAction (ActionType.FlyToSystem, system));
			}
			break;
		case GalaxyState.EnteringSystem: 
		case GalaxyState.InSystem: 
			if (isFirstFlight || !currentSystem.Equals(system)) {
				actions.Add (new NavigationAction (ActionType.ZoomOut, null));
				actions.Add (new NavigationAction (ActionType.ZoomOut, null));
				actions.Add (new NavigationAction (ActionType.FlyToSystem, system));
			}
			break;
		case GalaxyState.LeavingSystem: 
			if (!currentSystem.Equals(system)) {
				actions.Add (new NavigationAction (ActionType.ZoomOut, null));
				actions.Add (new NavigationAction (ActionType.FlyToSystem, system));
			}
			break;
		case GalaxyState.DepartingSystem: 
			if (!currentSystem.Equals (system)) {
				actions.Add (new NavigationAction (ActionType.FlyToSystem, system));
			}
			break;
		}
		DoNavigation ();
	}

	/// <summary>
	/// A steps value of 0 or less queues nothing, and DoNavigation then only refreshes the UI.
	/// </summary>
	public static void NavigateOut(int steps = 1)
	{
		if (actions.Count > 0) {
			NativeAPI.LogDebug ("NavigateOut(System): Waiting on " + actions [0].type);
			return;
		}
		for (int i = 0; i < steps; i++) {
			actions.Add (new NavigationAction (ActionType.ZoomOut, null));
		}
		DoNavigation ();
	}

	/// <summary>
	/// Starts the head step but leaves it in the list. The step's own completion path removes it
	/// through NavigationDone. The sim speed is reset to realtime before each step.
	/// </summary>
	public static void DoNavigation() {
		if (actions.Count > 0) {
			NavigationAction action = actions [0];
			mnuSpeed.SetSpeed (SimSpeed.Realtime);
			switch (action.type) {
			case ActionType.ZoomOut: 
				ZoomOut ();
				break;
			case ActionType.FlyToSystem: 
				FlyToSystem ((SystemData)action.target);
				break;
			case ActionType.FlyToStar: 
				// The cast must match what was queued: StarData for FlyToStar, PlanetData for
				// FlyToPlanet and SystemData for FlyToSystem.
				FlyToBody (SystemManager.starBodies[(StarData)action.target]);
				break;
			case ActionType.FlyToPlanet: 
				FlyToBody (SystemManager.planetBodies[(PlanetData)action.target]);
				break;
			}
		}
		UIManager.UpdateFlightMode ();
	}

	static void NavigationDone() {
		// RemoveAt(0) throws on an empty list, so this must only run while a step is at the head.
		actions.RemoveAt (0);
		DoNavigation ();
	}

	/// <summary>
	/// From ArrivedAtSystem this enters the system: the system object is scaled up 100 times, the
	/// camera is attached to it and the state becomes EnteringSystem. From InSystem it only
	/// retargets the camera. For radius 0.5, dist is 0.5*200*0.5*4 = 200, and SetTarget is passed
	/// 200, 100 and 1000.
	/// </summary>
	public static void FlyToBody(Body body) {
		if (state == GalaxyState.ArrivedAtSystem) {
			OrbitCam.ClearTarget ();
			// cam3D's parent is captured before OrbitCam's camera is moved under the system
			// object. It is then restored to cam3D and given to OrbitCam.
			Transform camParent = me.cam3D.transform.parent;
			OrbitCam.me.cam.transform.parent = SystemManager.me.objSystem;
			SystemManager.me.objSystem.transform.localScale = new Vector3 (100f, 100f, 100f);
			me.cam3D.transform.parent = camParent;
			me.cam3D.transform.localScale = Vector3.one;
			OrbitCam.me.transform.parent = camParent;
			OrbitCam.me.transform.position = me.cam3D.transform.position;
			state = GalaxyState.EnteringSystem;
			float dist = body.radius * 200f * 0.5f * 4f;
			// The starting distance is kept so that OnTravellingToPlanet can scale the in-system
			// factor.
			zoomDist = OrbitCam.SetTarget (body.gameObject, dist, dist * 0.5f, dist * 5f, me.OnTravellingToPlanet, me.OnArrivedAtPlanet);
		} else if (state == GalaxyState.InSystem) {
			if (body.gameObject != OrbitCam.me.camDstObject) {
				float dist = body.radius * 200f * 0.5f * 4f;
				OrbitCam.SetTarget (body.gameObject, dist, dist * 0.5f, dist * 5f, null, me.OnArrivedAtPlanet);
			} else {
				// The camera already targets this body, so the step completes at once.
				NavigationDone ();
			}
		} else {
			// A step that can't run here is dropped, or the queue would stall.
			NativeAPI.LogDebug ("FlyToBody: Invalid state " + state);
			NavigationDone ();
		}
	}

	private void OnTravellingToPlanet(float dist) {
		if (state == GalaxyState.EnteringSystem) {
			// For example, with zoomDist 1000 and dist 250 the factor is 0.75, and it reaches 1 as
			// the camera arrives.
			float factor = 1f - dist / zoomDist;
			SystemManager.SetInSystemFactor (factor);
		}
	}

	private void OnArrivedAtPlanet() {
		// Only the first arrival switches to InSystem; later body-to-body flights just finish the
		// step.
		if (state == GalaxyState.EnteringSystem) {
			OrbitCam.me.pinchMultiplier = 100f;
			SystemManager.SetInSystemFactor (1f);
			state = GalaxyState.InSystem;
		}
		NavigationDone ();
	}

	public static void RefreshTags() {
		// Fetches nearby stars from the octree around the current system. On null it falls back to
		// the system's first star, which must exist.
		List<StarData> nodes = starsTree.Top.GetNodesBySqrMagnitude(currentSystem.pos3D, 10000, 40);
		if (nodes != null) {
			NativeAPI.LogDebug("GalaxyManager.RefreshTags: nearby stars to "+currentSystem.name+" = "+nodes.Count);
		} else {
			nodes = new List<StarData>();
			nodes.Add(currentSystem.stars[0]);
			NativeAPI.LogDebug("GalaxyManager.RefreshTags: no nearby stars?");
		}
		TagManager.AddTags(nodes);
	}

	//shows a system in the 3D view from the starfield, or a new system from another system, not from the planets
	private static void FlyToSystem(SystemData system) {
		// Works only from Starfield. The other states just log, without calling NavigationDone.
		if (state == GalaxyState.Starfield) {
			// True when the target is the current system and this is not the first flight.
			bool same = currentSystem == system && !isFirstFlight;
			currentSystem = system;
			// Picks whichever starfield target the camera is not already heading to, and moves it
			// to the system.
			GameObject objTarget = me.objStarfieldTarget1.Equals (OrbitCam.me.camDstObject) ? me.objStarfieldTarget2 : me.objStarfieldTarget1;
			objTarget.transform.position = system.pos3D;
			RefreshTags ();
			mnuInfo2.Reload (InfoPage.System);
			if (!isFirstFlight) {
				// The system is rebuilt only when it changed or when SystemManager holds a
				// different one.
				if (!same || SystemManager.activeSystem != system) {
					SystemManager.Build (system);
				}
				state = GalaxyState.TravellingToSystem;
				// Within 3 units, the distance-driven arrival in OnTravellingToSystem would not
				// start properly. For a new system the camera first flies to the target, then
				// resets to Starfield and runs again; on that second run same is true. For the
				// same system a 3-to-1 tween replays the arrival instead.
				if (Vector3.Distance (OrbitCam.me.transform.position, system.pos3D) < 3) {
					if (!same) {
						OrbitCam.SetTarget (objTarget, 4, 2, 20, null, () => {
							state = GalaxyState.Starfield;
							FlyToSystem (system);
						});
					} else {
						// Stops any earlier tween of this name so that two tweens never drive the
						// callbacks. iTween finds the callbacks by method name, so renaming them
						// breaks the arrival.
						iTween.StopByName("OnFlyToSystem");
						iTween.ValueTo(me.gameObject, iTween.Hash("name", "OnFlyToSystem", "from", 3f, "to", 1f, "time", 0.5f, "onUpdate", "OnTravellingToSystem", "onComplete", "OnArrivedAtSystem", "easeType", iTween.EaseType.easeOutCubic));
					}
				}
				else OrbitCam.SetTarget (objTarget, 4, 2, 20, me.OnTravellingToSystem, me.OnArrivedAtSystem);
			} else {
				// First flight: the system is built and the camera flies there with no arrival
				// animation, and the state stays Starfield.
				SystemManager.Build (system);
				OrbitCam.SetTarget (objTarget, 4, 2, 20, null, me.OnNavigationDone);
				isFirstFlight = false;
			}
		} else {
			NativeAPI.LogDebug ("FlyToSystem: Invalid state " + state);
		}
	}

	private void OnTravellingToSystem(float dist) {
		if (state == GalaxyState.TravellingToSystem) {
			// Crossing 3 units starts the arrival: the system is shown at 0.05 scale, planets are
			// scaled to zero and the arrival factor starts at 0.
			if (dist < 3) {
				SystemManager.me.objSystem.gameObject.SetActive (true);
				SystemManager.me.objSystem.transform.localScale = new Vector3 (0.05f, 0.05f, 0.05f);
				SystemManager.me.objPlanets.transform.localScale = Vector3.zero;
				SystemManager.SetArrivalFactor (0);
				TagManager.ShowBodyTags (true);
				state = GalaxyState.ArrivingAtSystem;
			}
		} else if (state == GalaxyState.ArrivingAtSystem) {
			// dist 3 gives 0, dist 2 gives 0.5 and dist 1 gives 1.
			starfieldScale = (2f - (dist - 1)) / 2;
			SystemManager.SetArrivalFactor (starfieldScale);
		}
	}

	/// <summary>
	/// Reached from OrbitCam or from the named tween; both paths finish the step.
	/// </summary>
	private void OnArrivedAtSystem() {
		SystemManager.SetArrivalFactor (1);
		SystemManager.UpdateOrbitRings (1);
		state = GalaxyState.ArrivedAtSystem;
		NavigationDone ();
	}

	private void OnNavigationDone() {
		NavigationDone ();
	}

	/// <summary>
	/// From ArrivedAtSystem it departs to the starfield, and from InSystem it backs out to the
	/// system view. Any other state finishes at once, so extra ZoomOut steps do no harm.
	/// </summary>
	private static void ZoomOut() {
		if (state == GalaxyState.ArrivedAtSystem) {
			iTween.StopByName ("OnDepartingSystem");
			state = GalaxyState.DepartingSystem;
			TagManager.ShowBodyTags (false);
			iTween.ValueTo (me.gameObject, iTween.Hash ("name", "OnDepartingSystem", "from", 1.0f, "to", 0.0f, "time", 0.5f, "onUpdate", "OnDepartingSystemUpdate", "onComplete", "OnDepartingSystemComplete", "easeType", iTween.EaseType.easeOutCubic));
		} else if (state == GalaxyState.InSystem) {
			me.objStarfieldTarget1.transform.position = currentSystem.pos3D;
			zoomDist = OrbitCam.SetTarget (me.objStarfieldTarget1, 8000, 8000, 8000, me.OnLeavingBody, me.OnLeftBody);
			state = GalaxyState.LeavingSystem;
		} else {
			NavigationDone ();
		}
	}
	void OnLeavingBody(float dist) {
		if (state == GalaxyState.LeavingSystem) {
			// Falls toward 0 as the remaining distance shrinks; a dist of half of zoomDist gives
			// 0.5.
			float factor = dist / zoomDist;
			SystemManager.SetInSystemFactor (factor);
		}
	}
	void OnLeftBody() {
		// Reverses the setup from FlyToBody: the system goes back to 0.05 scale, cam3D is
		// reattached to starfield target 1 and the camera orbits it with the system-view settings.
		SystemManager.SetInSystemFactor (0f);
		OrbitCam.ClearTarget ();
		OrbitCam.me.cam.transform.parent = SystemManager.me.objSystem;
		SystemManager.me.objSystem.transform.localScale = new Vector3 (0.05f, 0.05f, 0.05f);
		me.cam3D.transform.parent = me.objStarfieldTarget1.transform;
		me.cam3D.transform.localScale = Vector3.one;
		OrbitCam.me.transform.position = me.objStarfieldTarget1.transform.position;
		OrbitCam.me.camAxis.transform.position = OrbitCam.me.cam.transform.position;
		OrbitCam.SetTarget (me.objStarfieldTarget1, 4, 2, 20);
		if (SystemManager.orbitRing != null) SystemManager.CreateDiscreteOrbitRings (0.05f, 1);
		// Ending in ArrivedAtSystem lets a following ZoomOut run the departure.
		state = GalaxyState.ArrivedAtSystem;
		NavigationDone ();
	}

	void OnDepartingSystemUpdate(float value) {
		// The tween runs from 1 to 0, so the starfield scale and the arrival factor shrink
		// together.
		starfieldScale = value;
		SystemManager.SetArrivalFactor (value);
	}

	void OnDepartingSystemComplete() {
		// The arrival factor is put back to 1 before the system is cleared and the state returns
		// to Starfield.
		SystemManager.SetArrivalFactor (1f);
		SystemManager.Clear ();
		state = GalaxyState.Starfield;
		NavigationDone ();
	}

	public void Update () {
		// Runs every frame, so the orbit rings follow starfieldScale during the animations.
		SystemManager.UpdateOrbitRings (starfieldScale);
	}

	/// <summary>
	/// On each physics step the simulation advances, and either the spaceship or the orbit camera
	/// is updated, depending on flight mode.
	/// </summary>
	public void FixedUpdate() {
		SystemManager.UpdateSim ();
		if (UIManager.me.flightMode) {
			Spaceship.DoUpdate ();
		} else {
			OrbitCam.DoUpdate ();
		}
	}

	/// <summary>
	/// Set in Awake; all static members that reach scene objects go through it.
	/// </summary>
	public static GalaxyManager me;
}

/// <summary>
/// One queued navigation step. target is a SystemData, StarData or PlanetData to match type, and
/// null for ZoomOut.
/// </summary>
public class NavigationAction {
	public ActionType type;
	public object target;

	public NavigationAction(ActionType type, object target = null) {
		this.type = type;
		this.target = target;
	}
}
