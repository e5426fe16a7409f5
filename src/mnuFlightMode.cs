/*
 * Handles taps on the flight-mode overlay through the instance in `me`. Leaving flight mode hands
 * the camera back to orbit control, the info and list buttons toggle the info window between its
 * pages, and the stats button picks a stats page from the version type and the info page in view.
 */
using UnityEngine;

public class mnuFlightMode : MonoBehaviour
{
    public static mnuFlightMode me;
    
    public UISlider sldSpeed;
    
    public GameObject btnFlight;
    public GameObject btnInfo;
    public GameObject btnList;
    public GameObject btnFilter;
    public GameObject btnStats;
    
    public UILabel lblExitFlightMode;
    
    private void Awake()
    {
        if (me != null) Debug.LogError(string.Format("Instance {0} already Awake", name));
        else me = this;
    }

	private void Start()
    {
        lblExitFlightMode.text = Language.Get("lblExit");
	}

    public void OnButtonClick(GameObject button)
    {
        if (btnFlight.Equals(button))
        {
            UIManager.EnableFlightMode(false);

            // Clearing the destination, moving the orbit axis onto the camera and seeding both
            // target and current angles from its rotation lets orbiting go on from the present
            // view without a jump.
            OrbitCam.me.camDstObject = null;
            OrbitCam.me.camAxis.transform.position = OrbitCam.me.cam.transform.position;
            // Orbit X comes from the rotation's Y (yaw) and orbit Y from its X (pitch).
            OrbitCam.me.targetAngleX = OrbitCam.me.cam.transform.rotation.eulerAngles.y;
            OrbitCam.me.targetAngleY = OrbitCam.me.cam.transform.rotation.eulerAngles.x;
            OrbitCam.me.angleX = OrbitCam.me.targetAngleX;
            OrbitCam.me.angleY = OrbitCam.me.targetAngleY;
        }
        else if (btnInfo.Equals(button))
        {
            // A second tap closes the window only while it shows the system page; otherwise that
            // page is shown.
            if (mnuInfo2.page == InfoPage.System && mnuInfo2.me.gameObject.activeSelf)
            {
                mnuInfo2.me.Close();
            }
            else mnuInfo2.ShowPage(InfoPage.System);
        }
        else if (btnList.Equals(button))
        {
            // Closes only while a list page is open; otherwise the list opens on planets or stars
            // to match the current filter's target.
            if (mnuInfo2.page != InfoPage.System && mnuInfo2.me.gameObject.activeSelf)
            {
                mnuInfo2.me.Close();
            }
            else
            {
                if (mnuFilter.currentFilter.filterFor == FilterFor.Planet) mnuInfo2.ShowPage(InfoPage.Planets);
                else mnuInfo2.ShowPage(InfoPage.Stars);
            }
        }
        else if (btnFilter.Equals(button))
        {
            mnuFilter.me.Open();
        }
        else if (btnStats.Equals(button))
        {
            // The free version always gets general stats; otherwise the stars page is shown only
            // while the info window is on stars.
            if (NativeAPI.me.versionType == NativeAPIVersionType.Free)
            {
                mnuStats.ShowPage(StatsPage.Stats);
            }
            else if (mnuInfo2.page == InfoPage.Stars)
            {
                mnuStats.ShowPage(StatsPage.Stars);
            }
            else mnuStats.ShowPage(StatsPage.Planets);
        }
    }
}
