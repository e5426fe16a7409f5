using System;

/// <summary>
/// Each class is one bit so a filter can hold any set of them; Undefined (0) lies inside every set.
/// </summary>
[Flags]
public enum PlanetTempClass
{
    Undefined = 0,
    Hot = 1,
    Warm = 2,
    Cold = 4
}
