using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stars that share one place in the catalogue, and all their planets.
/// </summary>
public class SystemData : TaggableData
{
    public string name = string.Empty;
    public List<StarData> stars = new List<StarData>();
    public List<PlanetData> planets = new List<PlanetData>();

    /// <summary>
    /// Runs once every row is read: links each planet to its star and this system, and places the
    /// system at the middle of its stars.
    /// </summary>
    public void Init()
    {
        caption = name;
        planets.Clear();
        pos3D = Vector3.zero;
        foreach (StarData star in stars)
        {
            star.system = this;
            pos3D += star.pos3D / stars.Count;
            foreach (PlanetData planet in star.planets)
            {
                planet.Init(this, star);
                planets.Add(planet);
            }
        }
    }
}
