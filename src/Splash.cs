using UnityEngine;

/// <summary>
/// The start-up cover shown until GalaxyManager has every service ready.
/// </summary>
public class Splash : MonoBehaviour
{
	public static Splash me;
	void Awake()
	{
		me = this;
	}

	public static void Hide()
	{
		me.gameObject.SetActive(false);
	}
}
