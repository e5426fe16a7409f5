using UnityEngine;

/// <summary>
/// Free flight: while the interface is in flight mode the camera flies straight ahead at the speed
/// the flight toolbar's slider gives. GalaxyManager steps it at physics rate instead of OrbitCam.
/// </summary>
public class Spaceship : MonoBehaviour
{
	/// <summary>
	/// World units per second with the slider at full.
	/// </summary>
	public float maxSpeed = 1f;

	public static Spaceship me;
	void Awake()
	{
		me = this;
	}

	public static void DoUpdate()
	{
		if (!UIManager.me.flightMode) return;
		Transform cam = GalaxyManager.me.cam3D.transform;
		cam.position += cam.forward * (mnuFlightMode.me.sldSpeed.value * me.maxSpeed * Time.deltaTime);
	}
}
