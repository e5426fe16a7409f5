/*
 * Builds and animates the scene for one star system. Build clears the previous system and seeds
 * the random generator from the system position. It then spawns a pooled Body for each star and
 * planet, placing orbits by mapping semi-major axes onto screen-space distances, and registers
 * planet tags. Each frame, UpdateSim advances simulated time by the speed multiplier, and
 * UpdateOrbitRings rebuilds one discrete VectorLine from every body's orbit points during arrival
 * and entry transitions. Static lists and dictionaries hold the spawned bodies from Build until
 * Clear, and Start must have fetched the Planets pool before Build runs.
 */
using UnityEngine;
using System.Collections.Generic;
using Vectrosity;
using PathologicalGames;

public class SystemManager : MonoBehaviour
{
	static SpawnPool pool;
	public static bool isReady = false;
	
	public Camera camVector;
	public static SystemData activeSystem = null;
	public static List<Body>bodies = new List<Body>();
	public static Dictionary<PlanetData, Body> planetBodies = new Dictionary<PlanetData, Body>();
	public static Dictionary<StarData, Body> starBodies = new Dictionary<StarData, Body>();
	public static VectorLine orbitRing;
	static Vector3[] orbitLinePoints = new Vector3[0];
	static Color orbitRingColour = Color.grey;
	public const float orbitLineWidth = 3f;
	public const int orbitLineSegments = 100;
	public Material orbitLineMat;
	
	public static float maxSMA = 0.0f;
	public static float minSMA = 0.0f;
	public static float inSystemScale = 0.0f;
	public static float inSystemFactor = 0.0f;
	const double OneHour = 3600.0;
	public const double OneDay = 86400.0;
	const double OneWeek = 604800.0;
	static double simTotalTime = 0.0;
	public static double simFrameSecs = 0.0;

	static SimSpeed _simSpeed = SimSpeed.Realtime;
	static double _simMultiplier;
	public static SimSpeed simSpeed {
		get { return _simSpeed; }
		// Setting the speed also sets the number of simulated seconds per real second, and
		// negative values run time backwards; for example, MinusOneDay makes one real second move
		// the simulation by -86400 seconds, and any enum value without a case keeps 1.0.
		set {	
			_simSpeed = value;
			_simMultiplier = 1.0;
			switch (simSpeed) {
			case SimSpeed.MinusThreeMonths: _simMultiplier = -15724800.0; break;
			case SimSpeed.MinusFourWeeks: _simMultiplier = -2419200.0; break;
			case SimSpeed.MinusOneWeek: _simMultiplier = -OneWeek; break;
			case SimSpeed.MinusOneDay: _simMultiplier = -OneDay; break;
			case SimSpeed.MinusOneHour: _simMultiplier = -OneHour; break;			
			case SimSpeed.Realtime: _simMultiplier = 1.0; break;
			case SimSpeed.OneHour: _simMultiplier = OneHour; break;
			case SimSpeed.OneDay: _simMultiplier = OneDay; break;
			case SimSpeed.OneWeek: _simMultiplier = OneWeek; break;
			case SimSpeed.FourWeeks: _simMultiplier = 2419200.0; break;			
			case SimSpeed.ThreeMonths: _simMultiplier = 15724800.0; break;
			}
		}
	}

	public Transform objSystem;
	public Transform objPlanets;
	public Transform objStars;
	
	System.Action onFadeStarsVisible;
		
	public static SystemManager me;
	/// <summary>
	/// Only the first instance becomes me; a later one just logs an error but still applies its
	/// camera, layer and default line parameters to Vectrosity.
	/// </summary>
	void Awake () 
	{
		if (me!=null) {
			Debug.LogError(string.Format("Instance {0} already Awake", name));
		}
		else {
			me = this;
		}
		VectorLine.SetCamera3D(camVector);

		VectorLine.vectorLayer3D = LayerMask.NameToLayer("VectorLines"); 
		VectorLine.SetLineParameters(Color.white, orbitLineMat, orbitLineWidth, 0, 1, LineType.Continuous, Joins.Weld);
	}
	void Start ()
	{
		// Build spawns from this pool, so it must not run until isReady is true.
		pool = PoolManager.Pools["Planets"];
		Debug.Log("SystemManager.Start: isReady");
		isReady = true;
	}
	
	public static void Build(SystemData system)
	{
		NativeAPI.LogDebug("SystemManager: Building " + system.name);
		Clear();
		// Seeding from the rounded-up sum of the coordinates gives the same random sequence each
		// time the same system is built.
		UnityEngine.Random.seed = Mathf.CeilToInt(system.pos3D.x + system.pos3D.y + system.pos3D.z);
		activeSystem = system;
		me.objSystem.transform.position = system.pos3D;
		
		//calc system min and max SMA
		minSMA = 99999.0f;
		maxSMA = 0.0f;
		float scaleFactor = 20.0f;
		foreach (StarData star in system.stars) {
			foreach (PlanetData p in star.planets) {
				minSMA = Mathf.Min(p.semiMajorAxis, minSMA);
				maxSMA = Mathf.Max(p.semiMajorAxis, maxSMA);
			}
		}
		// Positive habitable-zone bounds of the first star widen the range so the zone fits on
		// screen; system.stars must hold at least one star here.
		if (system.stars[0].habZoneMin>0.0f) minSMA = Mathf.Min(minSMA, system.stars[0].habZoneMin);
		if (system.stars[0].habZoneMax>0.0f) maxSMA = Mathf.Max(maxSMA, system.stars[0].habZoneMax);
		minSMA = SpaceMath.CalcSimPlanetSemiMajorAxis(minSMA);
		maxSMA = SpaceMath.CalcSimPlanetSemiMajorAxis(maxSMA);

		float smaRange = maxSMA - minSMA;	
		//note, below adjusts for half screen interface
		float maxDist = Vector3.Distance(GalaxyManager.me.cam3D.ScreenToWorldPoint(new Vector3(0, Screen.height/2f, 4f)), GalaxyManager.me.cam3D.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height/2f, 4f))) * 0.50f * 0.5f;
		float maxSMADist = maxDist * scaleFactor;
		float minSMADist = 0.5f * scaleFactor;
				
		foreach (StarData star in system.stars) {
			float normalisedHabMin = 1.0f;
			float normalisedHabMax = 1.0f;
			// When all axes are equal, smaRange is zero, so the division is skipped and the body
			// sits at minSMADist + maxSMADist; for example, with maxDist 2, maxSMADist is 40 and a
			// planet normalised to 0.5 lands at 10 + 20 = 30.
			if (maxSMA > minSMA) {
				normalisedHabMin = (SpaceMath.CalcSimPlanetSemiMajorAxis(star.habZoneMin) - minSMA) / smaRange;
				normalisedHabMax = (SpaceMath.CalcSimPlanetSemiMajorAxis(star.habZoneMax) - minSMA) / smaRange;
			}
			Body body = pool.Spawn(star.simPrefab).GetComponent<Body>();
			body.transform.parent = me.objStars;
			body.Init(star, 0, 2.5f, minSMADist + normalisedHabMin * maxSMADist, 
				                     minSMADist + normalisedHabMax * maxSMADist);
			bodies.Add(body);
			starBodies.Add(star, body);
			
			foreach (PlanetData p in star.planets) {
				float normalisedPla = 1.0f;
				if (maxSMA>minSMA) normalisedPla = (SpaceMath.CalcSimPlanetSemiMajorAxis(p.semiMajorAxis) - minSMA) / smaRange;
				float simDist = minSMADist + normalisedPla * maxSMADist;
				// Caps the displayed planet radius at 2 so large planets stay bounded.
				float simRadius = Mathf.Min(2.0f, SpaceMath.CalcSimPlanetRadius(p.radius));
				body = pool.Spawn(p.simPrefab).GetComponent<Body>();
				body.transform.parent = me.objPlanets;
				body.Init(p, system.stars, simDist, simRadius);
				planetBodies.Add(p, body);
	
				TagManager.AddBodyTag(body);
				bodies.Add(body);
			}
		}

		// The system root is left inactive once built.
		me.objSystem.gameObject.SetActive(false);		
	}

	/// <summary>
	/// Each planet body regenerates its ring points at its semi-major axis times scale, and then
	/// every body's points are appended into one buffer with one Resize per body. The buffer feeds
	/// a single discrete VectorLine that replaces any previous one and whose visibility follows
	/// Settings.me.showOrbits.
	/// </summary>
	public static void CreateDiscreteOrbitRings(float scale, float alpha)
	{
		foreach (KeyValuePair<PlanetData, Body> body in planetBodies) {
			body.Value.CreateDiscreteOrbitRing(body.Value.semiMajorAxis * scale, 
				                               body.Key.ecc, 
				                               body.Key.period, 
				                               body.Key.inc, 
				                               body.Key.omega);
		}
		if (orbitRing!=null) { 
			VectorLine.Destroy(ref orbitRing); 
			orbitLinePoints = new Vector3[0];
			orbitRing = null;
		}
		foreach (Body body in bodies) {
			if (body.orbitLinePoints != null) {
				int pntsLen = orbitLinePoints.Length;
			    System.Array.Resize(ref orbitLinePoints, orbitLinePoints.Length + body.orbitLinePoints.Length);
				body.orbitLinePoints.CopyTo(orbitLinePoints, pntsLen);
			}
		}			
		orbitRing = new VectorLine("OrbitLine", orbitLinePoints, 
			                       new Color(orbitRingColour.r, orbitRingColour.g, 
			                                 orbitRingColour.b, alpha), 
			                       me.orbitLineMat, 
			                       orbitLineWidth, 
			                       LineType.Discrete, Joins.Weld);
		orbitRing.vectorObject.SetActive(Settings.me.showOrbits);	
	}

	public static void SetStarsActive(bool value) {
		me.objStars.gameObject.SetActive(value);	
	}
	
	public static void SetPlanetsActive(bool value) {
		me.objPlanets.gameObject.SetActive(value);	
	}
				
	public static void UpdateOrbitRings(float arrivalFactor)
	{
		// During arrival and departure the rings scale with arrivalFactor*0.05 at full alpha;
		// during entering and leaving they use scale 100 and alpha 1-3*inSystemFactor, so 0.2
		// gives 0.4 and 1/3 or more gives 0. The rings are rebuilt on every call in these states.
		if (GalaxyManager.state==GalaxyState.ArrivingAtSystem || 
			GalaxyManager.state==GalaxyState.DepartingSystem) {
			CreateDiscreteOrbitRings(arrivalFactor*0.05f, 1.0f);	
		}
		if (GalaxyManager.state==GalaxyState.EnteringSystem || 
			GalaxyManager.state==GalaxyState.LeavingSystem) {	
			CreateDiscreteOrbitRings(100.0f, Mathf.Clamp(1.0f - (inSystemFactor*3.0f), 0f,1.0f));
		}
		if (orbitRing!=null && orbitRing.vectorObject.activeSelf) orbitRing.Draw3D();
	}

	public static void SetArrivalFactor(float factor)
	{
		// Fades every star body and scales the planets root uniformly by the same factor.
		foreach (KeyValuePair<StarData, Body> starbody in starBodies) {
			starbody.Value.SetAlpha(factor);
		}
		me.objPlanets.transform.localScale = new Vector3(factor, factor, factor);
	}
	
	public static void SetInSystemFactor(float factor) {
		inSystemFactor = factor;
		// For example, a factor of 0.5 gives an inSystemScale of 1.75.
		inSystemScale = factor * 3.5f;
		UpdateOptions();
	}

	public static void UpdateSim()
	{	
		// For example, a 0.02 s frame at OneDay speed advances the simulation by 1728 seconds.
		simFrameSecs = Time.deltaTime * _simMultiplier;	
		simTotalTime = simTotalTime + simFrameSecs;
		foreach (Body body in bodies) {
			body.UpdateSim();
		}		
	}
		
	public static void Clear()
	{
		// Does nothing while no system is active; otherwise each body gets OnDespawn before the
		// pool despawns everything.
		if (activeSystem!=null) {			
			foreach (Body body in bodies) {
				body.OnDespawn();
			}	
			pool.DespawnAll();
			starBodies.Clear();
			planetBodies.Clear();
			activeSystem = null;
			bodies.Clear();
			TagManager.ClearBodyTags();
			if (orbitRing!=null) { 
				VectorLine.Destroy(ref orbitRing); 
				orbitLinePoints = new Vector3[0];
				orbitRing = null;
			}
		}
	}
	
	public static void UpdateSettings()
	{
		foreach (Body body in bodies) {
			body.UpdateSettings();
		}
		UpdateOptions();
	}
	
	public static void UpdateOptions()
	{
		// At exactly 1, rings and habitable zones are hidden whatever the settings say. Otherwise
		// they follow Settings, and the zone alpha is 1-3*factor clamped to 0..0.5, so 0.1 gives
		// 0.5 and 0.25 gives 0.25; the colour goes on the shared material, so all renderers using
		// it change.
		if (inSystemFactor==1.0f) {
			if (orbitRing!=null) { orbitRing.vectorObject.SetActive(false); }
			foreach (Body body in bodies) {
				if (body.objZone!=null) { body.objZone.gameObject.SetActive(false); }
			}
		}
		else {
			if (orbitRing!=null) { orbitRing.vectorObject.SetActive(Settings.me.showOrbits); }		
			foreach (Body body in bodies) {	
				if (body.objZone!=null) { 
					body.objZone.gameObject.SetActive(Settings.me.showHabZone);
					if (Settings.me.showHabZone) {
						body.objZone.renderer.sharedMaterial.SetColor("_Color", 
						    new Color(0.1411f, 0.6235f, 0.0f, Mathf.Clamp(1.0f - (inSystemFactor*3.0f), 0.0f, 0.5f)));
					}
				}
			}		
		}
	}
}
