/// <summary>
/// Which set of a planet's values PlanetData.valueSet names; nothing sets it yet.
/// </summary>
public enum PlanetValueSet
{
    Undefined
}
