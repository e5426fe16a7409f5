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
	static int lastFrame = -2;

	void Awake()
	{
		me = this;
	}

	/// <summary>
	/// Swipes still reach OrbitCam.Rotate in flight, so OrbitCam's angles steer the ship. A flight's
	/// first step takes them from the camera, as leaving flight mode takes them back, so the view
	/// does not jump.
	/// </summary>
	public static void DoUpdate()
	{
		if (!UIManager.me.flightMode) return;
		Transform cam = GalaxyManager.me.cam3D.transform;
		OrbitCam oc = OrbitCam.me;
		if (Time.frameCount > lastFrame + 1) {
			oc.targetAngleX = oc.angleX = cam.rotation.eulerAngles.y;
			oc.targetAngleY = oc.angleY = cam.rotation.eulerAngles.x;
		}
		lastFrame = Time.frameCount;
		oc.angleX = Mathf.Lerp(oc.angleX, oc.targetAngleX, oc.rotateSpeed * Time.deltaTime);
		oc.angleY = Mathf.Lerp(oc.angleY, oc.targetAngleY, oc.rotateSpeed * Time.deltaTime);
		cam.rotation = Quaternion.Euler(oc.angleY, oc.angleX, 0f);
		cam.position += cam.forward * (mnuFlightMode.me.sldSpeed.value * me.maxSpeed * Time.deltaTime);
	}
}
