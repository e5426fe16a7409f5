/// <summary>
/// A column that fills one planet value.
/// </summary>
public class PlanetFieldFormat : FieldFormat
{
    /// <summary>
    /// The planet value this column writes; Apply switches on it for every row.
    /// </summary>
    public PlanetField field;

    /// <summary>
    /// The units go to FieldFormat unchanged; this class keeps only field.
    /// </summary>
    public PlanetFieldFormat(string name, PlanetField field, ImportUnits units) : base(name, units)
    {
        this.field = field;
    }

    /// <summary>
    /// Called once per column per row with that column's text. Only the planet is written here; the
    /// star is in the signature so star and planet columns share one Apply, and StarFieldFormat
    /// writes only to the star.
    /// </summary>
    public override void Apply(PlanetData planet, StarData star, string value)
    {
        // Parsed once before the switch whatever the field, so text and class columns are parsed
        // too; only the numeric cases below read f.
        float f = ParseFloat(value);
        // There is no default case, so a field with no case below writes nothing.
        switch (field)
        {
            case PlanetField.Name:
                // The first name column with a value names the planet; every name is kept.
                if (planet.name == string.Empty) planet.name = value;
                planet.names.Add(value);
                break;
            // Each class column becomes one flag value; a planet left at Undefined (0) passes
            // every class filter, since StarData tests (mask & cls) == cls.
            case PlanetField.TempClass: planet.tempCls = ParseClass<PlanetTempClass>(value); break;
            case PlanetField.MassClass: planet.massCls = ParseClass<PlanetMassClass>(value); break;
            case PlanetField.CompClass: planet.compCls = ParseClass<PlanetCompClass>(value); break;
            case PlanetField.AtmosClass: planet.atmosCls = ParseClass<PlanetAtmosClass>(value); break;
            case PlanetField.HabClass: planet.habCls = ParseClass<PlanetHabClass>(value); break;
            case PlanetField.DiscMethod: planet.discMethod = ParseClass<PlanetDiscMethod>(value); break;
            // Min, best and max values land in separate fields as given; nothing here checks that
            // they are in order.
            case PlanetField.MinMass: planet.minMass = f; break;
            case PlanetField.Mass: planet.mass = f; break;
            case PlanetField.MaxMass: planet.maxMass = f; break;
            case PlanetField.Radius: planet.radius = f; break;
            case PlanetField.Density: planet.density = f; break;
            case PlanetField.Gravity: planet.gravity = f; break;
            case PlanetField.EscVelocity: planet.escVelocity = f; break;
            case PlanetField.SolarFluxMin: planet.solarFluxMin = f; break;
            case PlanetField.SolarFlux: planet.solarFlux = f; break;
            case PlanetField.SolarFluxMax: planet.solarFluxMax = f; break;
            case PlanetField.TempEqMin: planet.tempEqMin = f; break;
            case PlanetField.TempEq: planet.tempEq = f; break;
            case PlanetField.TempEqMax: planet.tempEqMax = f; break;
            case PlanetField.TempSurfMin: planet.tempSurfMin = f; break;
            case PlanetField.TempSurf: planet.tempSurf = f; break;
            case PlanetField.TempSurfMax: planet.tempSurfMax = f; break;
            case PlanetField.SurfacePressure: planet.surfPressure = f; break;
            case PlanetField.Mag: planet.mag = f; break;
            case PlanetField.ApparentSize: planet.appSize = f; break;
            case PlanetField.Period: planet.period = f; break;
            case PlanetField.SemiMajorAxis: planet.semiMajorAxis = f; break;
            case PlanetField.Ecc: planet.ecc = f; break;
            case PlanetField.MeanDist: planet.meanDist = f; break;
            case PlanetField.Inc: planet.inc = f; break;
            case PlanetField.Omega: planet.omega = f; break;
            case PlanetField.HabZoneDist: planet.habZoneDist = f; break;
            case PlanetField.HabZoneComp: planet.habZoneComp = f; break;
            case PlanetField.HabZoneAtmos: planet.habZoneAtmos = f; break;
            case PlanetField.HabZoneI: planet.habZoneI = f; break;
            case PlanetField.HabPrimary: planet.habPrimary = f; break;
            case PlanetField.ESIInternal: planet.esiInternal = f; break;
            case PlanetField.ESISurface: planet.esiSurf = f; break;
            case PlanetField.ESI: planet.esi = f; break;
            case PlanetField.HabCat: planet.habCat = f; break;
            // The yes/no columns go through ParseBool on the raw text rather than through f.
            case PlanetField.IsHabitable: planet.isHabitable = ParseBool(value); break;
            case PlanetField.IsMoonHabitable: planet.isMoonHabitable = ParseBool(value); break;
            case PlanetField.IsConfirmed: planet.isConfirmed = ParseBool(value); break;
            // The cast drops any fraction toward zero, so 2014.0 and 2014.9 both give 2014.
            case PlanetField.DiscYear: planet.discYear = (int)f; break;
        }
    }
}
