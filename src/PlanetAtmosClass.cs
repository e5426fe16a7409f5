using System;

/// <summary>
/// Each class is one bit so a filter can hold any set of them; Undefined (0) lies inside every set.
/// </summary>
[Flags]
public enum PlanetAtmosClass
{
    Undefined = 0,
    MetalsRich = 1,
    HydrogenRich = 2,
    NoAtmosphere = 4
}
