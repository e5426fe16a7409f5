/// <summary>
/// A column that fills one star value. Columns the screens never show are read and dropped.
/// </summary>
public class StarFieldFormat : FieldFormat
{
    public StarField field;

    public StarFieldFormat(string name, StarField field, ImportUnits units) : base(name, units)
    {
        this.field = field;
    }

    public override void Apply(PlanetData planet, StarData star, string value)
    {
        float f = ParseFloat(value);
        switch (field)
        {
            case StarField.Name:
                // Only the first name column with text names the star; later names are dropped,
                // unlike planets, which keep every name in names.
                if (star.name == string.Empty) star.name = value;
                break;
            // Kept as text; StarData.Init later takes the class from its first letter, so this
            // must be filled before Init runs.
            case StarField.Spectrum: star.spectrum = value; break;
            case StarField.Mass: star.mass = f; break;
            case StarField.Radius: star.radius = f; break;
            case StarField.Age: star.age = f; break;
            case StarField.Dist: star.dist = f; break;
            // Init multiplies RA by 15 to get degrees, so this column must hold hours.
            case StarField.RA: star.ra = f; break;
            case StarField.Dec: star.dec = f; break;
            case StarField.HabZoneMin: star.habZoneMin = f; break;
            case StarField.HabZoneMax: star.habZoneMax = f; break;
        }
    }
}
