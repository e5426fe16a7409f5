using System;

/// <summary>
/// Each class is one bit so a filter can hold any set of them; Undefined (0) lies inside every set.
/// </summary>
[Flags]
public enum PlanetHabClass
{
    Undefined = 0,
    Hypopsychroplanet = 1,
    Psychroplanet = 2,
    Mesoplanet = 4,
    Thermoplanet = 8,
    Hyperthermoplanet = 16,
    NonHabitable = 32
}
