using System;
using System.Globalization;

/// <summary>
/// One catalogue column: its header name, and how a cell of it is stored.
/// </summary>
public abstract class FieldFormat
{
    public string name;

    protected FieldFormat(string name, ImportUnits units)
    {
        this.name = name;
    }

    /// <summary>
    /// Stores one non-empty cell in the row's planet or star.
    /// </summary>
    public abstract void Apply(PlanetData planet, StarData star, string value);

    /// <summary>
    /// Catalogues are written with a decimal point whatever the device's language; a cell that
    /// is no number reads as 0, which the screens show as unknown.
    /// </summary>
    public static float ParseFloat(string value)
    {
        float result;
        float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        return result;
    }

    public static bool ParseBool(string value)
    {
        return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase) || value.Equals("yes", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Matches a class by its letters alone, ignoring case, so "rocky-iron", "Radial Velocity" and
    /// "RockyIron" all read; a shortened name such as "pulsar" matches the class it starts. Anything
    /// else is Undefined.
    /// </summary>
    public static T ParseClass<T>(string value) where T : struct, Enum
    {
        string letters = string.Empty;
        foreach (char c in value)
        {
            if (char.IsLetter(c)) letters += c;
        }
        if (letters == string.Empty) return default(T);
        foreach (string member in Enum.GetNames(typeof(T)))
        {
            if (member.StartsWith(letters, StringComparison.OrdinalIgnoreCase)) return (T)Enum.Parse(typeof(T), member);
        }
        return default(T);
    }
}
