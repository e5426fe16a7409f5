using System;

/// <summary>
/// Each method is one bit so a filter can hold any set of them; Undefined (0) lies inside every set.
/// </summary>
[Flags]
public enum PlanetDiscMethod
{
    Undefined = 0,
    Transit = 1,
    RadialVelocity = 2,
    MicroLensing = 4,
    PulsarTiming = 8,
    Imaging = 16,
    TTV = 32,
    Astrometry = 64
}
