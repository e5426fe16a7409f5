using UnityEngine;

/// <summary>
/// Unit conversions, and the squeeze that fits real orbits and sizes into the system view.
/// </summary>
public class SpaceMath
{
    // Jupiter's mass and radius in Earth units: a value in Earth units divided by these is in
    // Jupiter units.
    public const float JupiterMassMult = 317.83f;
    public const float JupiterRadiusMult = 11.209f;
    public const float ParsecsToLY = 3.26156f;
    public const float LYToParsecs = 1f / ParsecsToLY;

    public static float KelvinToCelcius(float kelvin)
    {
        return kelvin - 273.15f;
    }

    public static float KelvinToFarenheit(float kelvin)
    {
        return kelvin * 1.8f - 459.67f;
    }

    /// <summary>
    /// Orbits from a few hundredths of an AU to tens of AU must share one screen, so the view uses
    /// the square root: inner planets spread apart, outer ones come closer. 0 stays 0.
    /// </summary>
    public static float CalcSimPlanetSemiMajorAxis(float semiMajorAxis)
    {
        return Mathf.Sqrt(Mathf.Max(0f, semiMajorAxis));
    }

    /// <summary>
    /// The square root of the radius in Earth units, halved: Earth 0.5, Neptune 1, Jupiter 1.7.
    /// An unknown radius (0) still shows as a small planet.
    /// </summary>
    public static float CalcSimPlanetRadius(float radius)
    {
        return Mathf.Max(0.2f, Mathf.Sqrt(radius) * 0.5f);
    }
}
