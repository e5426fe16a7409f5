using System;

/// <summary>
/// Each class is one bit so a filter can hold any set of them; Undefined (0) lies inside every set.
/// </summary>
[Flags]
public enum PlanetMassClass
{
    Undefined = 0,
    Mercurian = 1,
    Subterran = 2,
    Terran = 4,
    Superterran = 8,
    Jovian = 16,
    Neptunian = 32
}
