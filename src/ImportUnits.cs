/// <summary>
/// The unit a catalogue column is given in. Values are kept in these units as read: EU and SU are
/// Earth and Sun units, PC parsecs, GYrs billions of years.
/// </summary>
public enum ImportUnits
{
    None,
    EU,
    SU,
    DegK,
    Deg,
    AU,
    PC,
    GYrs
}
