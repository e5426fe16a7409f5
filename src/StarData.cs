using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One star of the catalogue and the planets that orbit it. Distance is in parsecs, RA in hours,
/// Dec in degrees, mass and radius in Sun units, age in billions of years.
/// </summary>
public class StarData : TaggableData
{
    public string name = string.Empty, spectrum = string.Empty;
    public float mass, radius, age, dist, ra, dec, habZoneMin, habZoneMax;
    public StarClass starCls = StarClass.None;
    public string iconName = string.Empty, simPrefab = string.Empty;
    public List<PlanetData> planets = new List<PlanetData>();
    public SystemData system;

    public static StarClass allStarClasses = StarClass.Undefined | StarClass.O | StarClass.B | StarClass.A | StarClass.F | StarClass.G | StarClass.K | StarClass.M | StarClass.Other | StarClass.None;

    /// <summary>
    /// Takes the class from the first letter of the spectrum, places the star in the galaxy and
    /// names its icon and prefab after the class, e.g. "G2V" gives "StarG" and "pfbStarG".
    /// </summary>
    public void Init()
    {
        caption = name;
        starCls = StarClass.None;
        if (spectrum != string.Empty)
        {
            int index = "OBAFGKM".IndexOf(char.ToUpperInvariant(spectrum[0]));
            starCls = index < 0 ? StarClass.Other : (StarClass)(1 << index);
        }
        iconName = "Star" + starCls;
        simPrefab = "pfb" + iconName;
        // RA turns through 15 degrees an hour.
        float raRad = ra * 15f * Mathf.Deg2Rad, decRad = dec * Mathf.Deg2Rad;
        pos3D = new Vector3(Mathf.Cos(decRad) * Mathf.Cos(raRad), Mathf.Sin(decRad), Mathf.Cos(decRad) * Mathf.Sin(raRad)) * (dist / GalaxyManager.galaxyPosScale);
    }

    // A star passes a planet mask when one of its planets passes it as the planet filter does:
    // every bit of that planet's class lies inside the mask, so a class of 0 always passes.
    public bool HasPlanetClasses(PlanetMassClass mask) { return planets.Exists(p => (mask & p.massCls) == p.massCls); }
    public bool HasPlanetTempClasses(PlanetTempClass mask) { return planets.Exists(p => (mask & p.tempCls) == p.tempCls); }
    public bool HasPlanetCompClasses(PlanetCompClass mask) { return planets.Exists(p => (mask & p.compCls) == p.compCls); }
    public bool HasPlanetAtmosClasses(PlanetAtmosClass mask) { return planets.Exists(p => (mask & p.atmosCls) == p.atmosCls); }
    public bool HasPlanetHabClasses(PlanetHabClass mask) { return planets.Exists(p => (mask & p.habCls) == p.habCls); }
    public bool HasPlanetDiscMethods(PlanetDiscMethod mask) { return planets.Exists(p => (mask & p.discMethod) == p.discMethod); }
}
