/// <summary>
/// What a statistics row leads to when tapped; None rows ignore taps.
/// </summary>
public enum StatsLookup
{
    None,
    Planet,
    Star,
    StarClass,
    PlanetMassClass,
    PlanetTempClass,
    PlanetHabClass,
}
