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
