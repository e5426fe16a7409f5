using System.Collections.Generic;

/// <summary>
/// A planet or star filter as mnuFilter edits it and mnuFilterSelect saves it. Public fields and a
/// parameterless constructor keep it XmlSerializer-friendly; an element missing from a file keeps
/// the default below, so a preset only lists what it changes. The *Text properties are get-only,
/// so the serializer leaves them out.
/// </summary>
public class FilterDef
{
    public FilterFor filterFor = FilterFor.Planet;
    public string name = string.Empty;
    /// <summary>
    /// A filter that was given no name reads "No filter" in the language in force when it shows.
    /// </summary>
    public string filterName { get { return givenName ?? UIManager.Translate("lblNoFilter"); } set { givenName = value; } }
    string givenName;
    public bool isPreset = false;
    public bool newPlanets = false;

    // Every mask starts as its "all" value, which the filters skip, so a new filter lets
    // everything through.
    public StarClass starClasses = StarData.allStarClasses;
    public PlanetMassClass planetClasses = PlanetData.allPlanetClasses;
    public PlanetTempClass tempClasses = PlanetData.allTempClasses;
    public PlanetCompClass compClasses = PlanetData.allCompClasses;
    public PlanetAtmosClass atmosClasses = PlanetData.allAtmosClasses;
    public PlanetHabClass habClasses = PlanetData.allHabClasses;
    public PlanetDiscMethod discMethods = PlanetData.allDiscMethods;

    public PlanetFilterSort planetSort = PlanetFilterSort.Name;
    public StarFilterSort starSort = StarFilterSort.Name;

    /// <summary>
    /// Every field is a value or a string, so a shallow copy is a full one.
    /// </summary>
    public FilterDef Clone()
    {
        return (FilterDef)MemberwiseClone();
    }

    public string filterForText { get { return UIManager.filterFor[(int)filterFor]; } }
    public string starClassesText { get { return MaskText(UIManager.starClasses, (int)starClasses, (int)StarData.allStarClasses); } }
    public string planetClassesText { get { return MaskText(UIManager.planetClasses, (int)planetClasses, (int)PlanetData.allPlanetClasses); } }
    public string tempClassesText { get { return MaskText(UIManager.tempClasses, (int)tempClasses, (int)PlanetData.allTempClasses); } }
    public string compClassesText { get { return MaskText(UIManager.compClasses, (int)compClasses, (int)PlanetData.allCompClasses); } }
    public string atmosClassesText { get { return MaskText(UIManager.atmosClasses, (int)atmosClasses, (int)PlanetData.allAtmosClasses); } }
    public string habClassesText { get { return MaskText(UIManager.habClasses, (int)habClasses, (int)PlanetData.allHabClasses); } }
    public string discMethodsText { get { return MaskText(UIManager.discMethods, (int)discMethods, (int)PlanetData.allDiscMethods); } }
    public string planetSortText { get { return UIManager.planetFilterSort[(int)planetSort]; } }
    public string starSortText { get { return UIManager.starFilterSort[(int)starSort]; } }

    /// <summary>
    /// "All" for the full mask, else the names of the classes in it. Undefined (0) always passes
    /// the filters, so it is never named; a mask holding nothing else reads "None".
    /// </summary>
    static string MaskText(Dictionary<int, string> names, int mask, int all)
    {
        if (mask == all) return UIManager.Translate("btnAll");
        List<string> parts = new List<string>();
        foreach (KeyValuePair<int, string> pair in names)
            if (pair.Key != 0 && (mask & pair.Key) == pair.Key) parts.Add(pair.Value);
        return parts.Count > 0 ? string.Join(", ", parts.ToArray()) : UIManager.Translate("btnNone");
    }
}
