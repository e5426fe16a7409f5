using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A star or planet of the system view, spawned from the "Planets" pool. A planet runs along its
/// ellipse from simulated time; a star sits at the centre and carries the habitable-zone ring.
/// Sizes are in system units: the body's mesh is a sphere of unit diameter, so its scale is twice
/// the radius.
/// </summary>
public class Body : MonoBehaviour
{
	public PlanetData planet;
	public StarData star;
	public float radius;
	public float semiMajorAxis;
	/// <summary>
	/// Apparent radius in the interface's world units (NGUI's screen is 2 units high), which is what
	/// TagItem lowers the body's tag by so it sits under the body.
	/// </summary>
	public float angularSize;
	/// <summary>
	/// The habitable-zone ring, a child disc of unit diameter; only star prefabs hold one.
	/// </summary>
	public Transform objZone;
	/// <summary>
	/// Segment pairs of the orbit in world space, appended by SystemManager into the one shared line.
	/// Null for a star.
	/// </summary>
	public Vector3[] orbitLinePoints;

	float ecc, inc, omega, period;
	double meanAnomaly;

	public void Init(StarData star, float simDist, float simRadius, float zoneMin, float zoneMax)
	{
		Setup(simDist, simRadius);
		this.star = star;
		name = star.name;
		transform.localPosition = new Vector3(simDist, 0f, 0f);
		if (objZone != null) {
			objZone.GetComponent<Renderer>().sharedMaterial = GalaxyManager.me.habZoneMat;
			// The ring's scale undoes the body's own, so its outer edge lies at zoneMax; a star
			// without a known zone gets none.
			objZone.localScale = Vector3.one * (star.habZoneMax > 0f ? zoneMax / simRadius : 0f);
		}
	}

	public void Init(PlanetData planet, List<StarData> stars, float simDist, float simRadius)
	{
		Setup(simDist, simRadius);
		this.planet = planet;
		name = planet.name;
		ecc = planet.ecc;
		inc = planet.inc;
		omega = planet.omega;
		period = planet.period;
		// The build seeds Random from the system's position, so a planet starts at the same point
		// of its orbit every time its system is built.
		meanAnomaly = Random.Range(0f, 2f * Mathf.PI);
		Place();
	}

	void Setup(float simDist, float simRadius)
	{
		planet = null;
		star = null;
		orbitLinePoints = null;
		semiMajorAxis = simDist;
		radius = simRadius;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one * (simRadius * 2f);
	}

	/// <summary>
	/// Called every physics step. simFrameSecs is negative when the simulation runs backwards.
	/// </summary>
	public void UpdateSim()
	{
		// An unknown period (0) leaves the planet where it is.
		if (planet != null && period > 0f) {
			meanAnomaly = (meanAnomaly + 2.0 * System.Math.PI * SystemManager.simFrameSecs / (period * SystemManager.OneDay)) % (2.0 * System.Math.PI);
			Place();
		}
		Camera cam = GalaxyManager.me.cam3D;
		float dist = Mathf.Max(Vector3.Distance(cam.transform.position, transform.position), 0.0001f);
		angularSize = transform.lossyScale.x * 0.5f / (dist * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad));
	}

	void Place()
	{
		// Kepler's equation M = E - e sin E, solved for the eccentric anomaly by Newton's method.
		float M = (float)meanAnomaly;
		float E = ecc > 0.8f ? Mathf.PI : M;
		for (int i = 0; i < 8; i++) {
			E -= (E - ecc * Mathf.Sin(E) - M) / (1f - ecc * Mathf.Cos(E));
		}
		transform.localPosition = Ellipse(semiMajorAxis, ecc, inc, omega, E);
	}

	/// <summary>
	/// The point at eccentric anomaly E of an ellipse whose focus (the star) is the origin, turned by
	/// the argument of periapsis omega and tilted by the inclination inc (degrees).
	/// </summary>
	static Vector3 Ellipse(float a, float e, float inc, float omega, float E)
	{
		Vector3 p = new Vector3(a * (Mathf.Cos(E) - e), 0f, a * Mathf.Sqrt(1f - e * e) * Mathf.Sin(E));
		return Quaternion.Euler(inc, 0f, 0f) * (Quaternion.Euler(0f, omega, 0f) * p);
	}

	/// <summary>
	/// sma is already scaled to the world (system scale times arrival factor), and the ring is centred
	/// on the system, so it matches where the scaled planets run. The period does not shape the ring.
	/// </summary>
	public void CreateDiscreteOrbitRing(float sma, float ecc, float period, float inc, float omega)
	{
		Vector3 centre = SystemManager.me.objSystem.position;
		int n = SystemManager.orbitLineSegments;
		orbitLinePoints = new Vector3[n * 2];
		for (int i = 0; i < n; i++) {
			orbitLinePoints[i * 2] = centre + Ellipse(sma, ecc, inc, omega, i * 2f * Mathf.PI / n);
			orbitLinePoints[i * 2 + 1] = centre + Ellipse(sma, ecc, inc, omega, (i + 1) * 2f * Mathf.PI / n);
		}
	}

	public void SetAlpha(float value)
	{
		Material mat = GetComponent<Renderer>().material;
		Color c = mat.color;
		c.a = value;
		mat.color = c;
	}

	public void UpdateSettings()
	{
		// Orbits are one line for the whole system, which SystemManager shows or hides.
		if (objZone != null) objZone.gameObject.SetActive(Settings.me.showHabZone);
	}

	/// <summary>
	/// The pool hands this object out again for another system, so nothing of this one may linger.
	/// </summary>
	public void OnDespawn()
	{
		planet = null;
		star = null;
		orbitLinePoints = null;
		angularSize = 0f;
	}
}
