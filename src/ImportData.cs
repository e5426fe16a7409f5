using System.Collections.Generic;

/// <summary>
/// Builds the systems, stars and planets of a catalogue one table row at a time. Each row is one
/// planet and its star; rows naming the same star share one StarData.
/// </summary>
public class ImportData
{
    public static List<SystemData> systems = new List<SystemData>();
    public static List<StarData> stars = new List<StarData>();
    public static List<PlanetData> planets = new List<PlanetData>();
    /// <summary>
    /// Counts the stars skipped for want of RA, Dec or distance, each star once.
    /// </summary>
    public static int starStatsMissing = 0;

    static Dictionary<string, StarData> starsByName = new Dictionary<string, StarData>();
    static HashSet<string> missingStars = new HashSet<string>();

    /// <summary>
    /// New lists rather than cleared ones: GalaxyManager keeps the finished lists after the import
    /// resets.
    /// </summary>
    public static void Reset()
    {
        systems = new List<SystemData>();
        stars = new List<StarData>();
        planets = new List<PlanetData>();
        starStatsMissing = 0;
        starsByName = new Dictionary<string, StarData>();
        missingStars = new HashSet<string>();

        // The home system is built in, so systems[0] is Sol whatever the catalogue holds; rows
        // naming Sol join its star.
        StarData sol = new StarData { name = "Sol", spectrum = "G2V", mass = 1, radius = 1, age = 4.6f, habZoneMin = 0.953f, habZoneMax = 1.374f };
        sol.Init();
        starsByName.Add(sol.name, sol);
        stars.Add(sol);
        systems.Add(new SystemData { name = sol.name, stars = { sol } });
        for (int i = 0; i < 8; i++)
        {
            sol.planets.Add(new PlanetData());
        }
        planets.AddRange(sol.planets);
        sol.planets[0].Predefine("Mercury", "Mercury", PlanetTempClass.Hot, PlanetMassClass.Mercurian, PlanetHabClass.NonHabitable, PlanetAtmosClass.NoAtmosphere, PlanetCompClass.Iron,
            0.055f, 0.383f, 0.979f, 0.375f, 0.379f, 410, 440, 0, 87.97f, 0.387f, 0.206f, 7, 0, false, true, 0, PlanetDiscMethod.Undefined);
        sol.planets[1].Predefine("Venus", "Venus", PlanetTempClass.Hot, PlanetMassClass.Terran, PlanetHabClass.Hyperthermoplanet, PlanetAtmosClass.MetalsRich, PlanetCompClass.RockyIron,
            0.815f, 0.949f, 0.954f, 0.905f, 0.927f, 300, 737, 0, 224.7f, 0.723f, 0.007f, 3.4f, 0, false, true, 0, PlanetDiscMethod.Undefined);
        sol.planets[2].Predefine("Earth", "Earth", PlanetTempClass.Warm, PlanetMassClass.Terran, PlanetHabClass.Mesoplanet, PlanetAtmosClass.MetalsRich, PlanetCompClass.RockyIron,
            1, 1, 1, 1, 1, 255, 288, 0, 365.26f, 1, 0.017f, 0, 0, true, true, 0, PlanetDiscMethod.Undefined);
        sol.planets[3].Predefine("Mars", "Mars", PlanetTempClass.Cold, PlanetMassClass.Subterran, PlanetHabClass.Hypopsychroplanet, PlanetAtmosClass.MetalsRich, PlanetCompClass.RockyIron,
            0.107f, 0.532f, 0.711f, 0.378f, 0.448f, 206, 210, 0, 686.98f, 1.524f, 0.093f, 1.9f, 0, false, true, 0, PlanetDiscMethod.Undefined);
        sol.planets[4].Predefine("Jupiter", "Jupiter", PlanetTempClass.Cold, PlanetMassClass.Jovian, PlanetHabClass.NonHabitable, PlanetAtmosClass.HydrogenRich, PlanetCompClass.Gas,
            317.8f, 11.21f, 0.226f, 2.529f, 5.324f, 112, 165, 0, 4332.6f, 5.203f, 0.049f, 1.3f, 0, false, true, 0, PlanetDiscMethod.Undefined);
        sol.planets[5].Predefine("Saturn", "Saturn", PlanetTempClass.Cold, PlanetMassClass.Jovian, PlanetHabClass.NonHabitable, PlanetAtmosClass.HydrogenRich, PlanetCompClass.Gas,
            95.2f, 9.45f, 0.113f, 1.066f, 3.174f, 83, 134, 0, 10759, 9.537f, 0.057f, 2.5f, 0, false, true, 0, PlanetDiscMethod.Undefined);
        sol.planets[6].Predefine("Uranus", "Uranus", PlanetTempClass.Cold, PlanetMassClass.Neptunian, PlanetHabClass.NonHabitable, PlanetAtmosClass.HydrogenRich, PlanetCompClass.Gas,
            14.5f, 4.01f, 0.225f, 0.902f, 1.902f, 58, 76, 0, 30687, 19.19f, 0.046f, 0.8f, 0, false, true, 1781, PlanetDiscMethod.Imaging);
        sol.planets[7].Predefine("Neptune", "Neptune", PlanetTempClass.Cold, PlanetMassClass.Neptunian, PlanetHabClass.NonHabitable, PlanetAtmosClass.HydrogenRich, PlanetCompClass.Gas,
            17.1f, 3.88f, 0.293f, 1.136f, 2.099f, 46, 72, 0, 60190, 30.07f, 0.009f, 1.8f, 0, false, true, 1846, PlanetDiscMethod.Astrometry);
    }

    /// <summary>
    /// Reads one row, the values in the order of fields. Row 0 is the header and is skipped, as is
    /// a row without a planet or star name, and a row whose star cannot be placed.
    /// </summary>
    public static void ImportFields(int row, string[] values, List<FieldFormat> fields)
    {
        if (row == 0) return;
        PlanetData planet = new PlanetData();
        // NaN marks a placing value the row did not give; empty cells leave the defaults.
        StarData star = new StarData { ra = float.NaN, dec = float.NaN, dist = float.NaN };
        for (int i = 0; i < fields.Count && i < values.Length; i++)
        {
            string value = values[i].Trim();
            if (value != string.Empty) fields[i].Apply(planet, star, value);
        }
        if (!planet.isValid() || star.name == string.Empty) return;

        StarData known;
        if (starsByName.TryGetValue(star.name, out known))
        {
            star = known;
        }
        else
        {
            if (float.IsNaN(star.ra) || float.IsNaN(star.dec) || float.IsNaN(star.dist))
            {
                if (missingStars.Add(star.name)) starStatsMissing++;
                return;
            }
            star.Init();
            starsByName.Add(star.name, star);
            stars.Add(star);
            // Stars at the very same place, as the parts of a double star are given, share a
            // system.
            SystemData system = systems.Find(s => s.stars[0].ra == star.ra && s.stars[0].dec == star.dec && s.stars[0].dist == star.dist);
            if (system == null)
            {
                system = new SystemData { name = star.name };
                systems.Add(system);
            }
            system.stars.Add(star);
        }
        star.planets.Add(planet);
        planets.Add(planet);
    }
}
