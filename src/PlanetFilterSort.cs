/// <summary>
/// Single bits for the same reason as FilterFor: the sort picker ticks options by bit test.
/// </summary>
public enum PlanetFilterSort
{
    Name = 1,
    PlanetCls = 2,
    TempCls = 4,
    AtmosCls = 8,
    HabCls = 16,
    DiscMethod = 32,
    Mass = 64,
    Radius = 128,
    OrbitDist = 256,
    Ecc = 512,
    DiscYear = 1024,
}
