/// <summary>
/// Single bits for the same reason as FilterFor: the sort picker ticks options by bit test.
/// </summary>
public enum StarFilterSort
{
    Name = 1,
    StarCls = 2,
    Mass = 4,
    Radius = 8,
    Age = 16,
    Dist = 32,
    NoOfPlanets = 64,
}
