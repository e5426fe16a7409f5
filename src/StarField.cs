/// <summary>
/// The star value a catalogue column fills, in the order of PRIDETIXData's formats.
/// </summary>
public enum StarField
{
    Name,
    Constellation,
    Spectrum,
    Mass,
    Radius,
    Temp,
    Luminosity,
    Metallicity,
    Age,
    ApparentMag,
    Dist,
    RA,
    Dec,
    PlanetMag,
    PlanetSize,
    PlanetCount,
    HabPlanetCount,
    HabZoneMin,
    HabZoneMax
}
