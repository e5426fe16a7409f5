using System;

/// <summary>
/// Each class is one bit so a filter can hold any set of them; Undefined (0) lies inside every set.
/// </summary>
[Flags]
public enum PlanetCompClass
{
    Undefined = 0,
    Gas = 1,
    RockyIron = 2,
    RockyWater = 4,
    WaterGas = 8,
    Iron = 16
}
