/*
 * Turns a table of string rows, whose first row holds column headers, into planet, star and system
 * data for GalaxyManager. Import matches each header against a fixed list of known column formats
 * to build an ordered list of field formats. It fails if any header is unknown or if no header is
 * usable. It then passes each row, with that list, to ImportData.ImportFields and pauses every 101
 * rows to report progress. Finally it initialises every collected system and publishes the
 * results, capping the rows imported unless the full or unlocked version is running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class PRIDETIXData : ImportData
{
    /// <summary>
    /// Set to true at the start of each Import and to false when a header is unknown or no header
    /// is usable; it is public, so other code can read the outcome.
    /// </summary>
    public static bool isValid = true;

    /// <summary>
    /// Ordered field formats built from the header row of the latest Import and used for every data
    /// row; each call replaces the list with a new one.
    /// </summary>
    public static List<FieldFormat> fields = new List<FieldFormat>();

    /// <summary>
    /// Known column headers, each tied to a planet or star field and to the units its values are
    /// given in. Headers are matched by exact text, and several, such as the three planet name
    /// columns, write to the same field.
    /// </summary>
    private static List<FieldFormat> columnFormats = new List<FieldFormat>
    {
        new PlanetFieldFormat("P. Name", PlanetField.Name, ImportUnits.None),
        new PlanetFieldFormat("P. Name Kepler", PlanetField.Name, ImportUnits.None),
        new PlanetFieldFormat("P. Name KOI", PlanetField.Name, ImportUnits.None),
        new PlanetFieldFormat("P. Zone Class", PlanetField.TempClass, ImportUnits.None),
        new PlanetFieldFormat("P. Mass Class", PlanetField.MassClass, ImportUnits.None),
        new PlanetFieldFormat("P. Composition Class", PlanetField.CompClass, ImportUnits.None),
        new PlanetFieldFormat("P. Atmosphere Class", PlanetField.AtmosClass, ImportUnits.None),
        new PlanetFieldFormat("P. Habitable Class", PlanetField.HabClass, ImportUnits.None),
        new PlanetFieldFormat("P. Min Mass (EU)", PlanetField.MinMass, ImportUnits.EU),
        new PlanetFieldFormat("P. Mass (EU)", PlanetField.Mass, ImportUnits.EU),
        new PlanetFieldFormat("P. Max Mass (EU)", PlanetField.MaxMass, ImportUnits.EU),
        new PlanetFieldFormat("P. Radius (EU)", PlanetField.Radius, ImportUnits.EU),
        new PlanetFieldFormat("P. Density (EU)", PlanetField.Density, ImportUnits.EU),
        new PlanetFieldFormat("P. Gravity (EU)", PlanetField.Gravity, ImportUnits.EU),
        new PlanetFieldFormat("P. Esc Vel (EU)", PlanetField.EscVelocity, ImportUnits.EU),
        new PlanetFieldFormat("P. SFlux Min (EU)", PlanetField.SolarFluxMin, ImportUnits.EU),
        new PlanetFieldFormat("P. SFlux Mean (EU)", PlanetField.SolarFlux, ImportUnits.EU),
        new PlanetFieldFormat("P. SFlux Max (EU)", PlanetField.SolarFluxMax, ImportUnits.EU),
        new PlanetFieldFormat("P. Teq Min (K)", PlanetField.TempEqMin, ImportUnits.DegK),
        new PlanetFieldFormat("P. Teq Mean (K)", PlanetField.TempEq, ImportUnits.DegK),
        new PlanetFieldFormat("P. Teq Max (K)", PlanetField.TempEqMax, ImportUnits.DegK),
        new PlanetFieldFormat("P. Ts Min (K)", PlanetField.TempSurfMin, ImportUnits.DegK),
        new PlanetFieldFormat("P. Ts Mean (K)", PlanetField.TempSurf, ImportUnits.DegK),
        new PlanetFieldFormat("P. Ts Max (K)", PlanetField.TempSurfMax, ImportUnits.DegK),
        new PlanetFieldFormat("P. Surf Press (EU)", PlanetField.SurfacePressure, ImportUnits.EU),
        new PlanetFieldFormat("P. Mag", PlanetField.Mag, ImportUnits.None),
        new PlanetFieldFormat("P. Appar Size (deg)", PlanetField.ApparentSize, ImportUnits.Deg),
        new PlanetFieldFormat("P. Period (days)", PlanetField.Period, ImportUnits.None),
        new PlanetFieldFormat("P. Sem Major Axis (AU)", PlanetField.SemiMajorAxis, ImportUnits.AU),
        new PlanetFieldFormat("P. Eccentricity", PlanetField.Ecc, ImportUnits.Deg),
        new PlanetFieldFormat("P. Mean Distance (AU)", PlanetField.MeanDist, ImportUnits.AU),
        new PlanetFieldFormat("P. Inclination (deg)", PlanetField.Inc, ImportUnits.Deg),
        new PlanetFieldFormat("P. Omega (deg)", PlanetField.Omega, ImportUnits.Deg),
        new PlanetFieldFormat("P. HZD", PlanetField.HabZoneDist, ImportUnits.None),
        new PlanetFieldFormat("P. HZC", PlanetField.HabZoneComp, ImportUnits.None),
        new PlanetFieldFormat("P. HZA", PlanetField.HabZoneAtmos, ImportUnits.None),
        new PlanetFieldFormat("P. HZI", PlanetField.HabZoneI, ImportUnits.None),
        new PlanetFieldFormat("P. SPH", PlanetField.HabPrimary, ImportUnits.None),
        new PlanetFieldFormat("P. Int ESI", PlanetField.ESIInternal, ImportUnits.None),
        new PlanetFieldFormat("P. Surf ESI", PlanetField.ESISurface, ImportUnits.None),
        new PlanetFieldFormat("P. ESI", PlanetField.ESI, ImportUnits.None),
        new PlanetFieldFormat("S. HabCat", PlanetField.HabCat, ImportUnits.None),
        new PlanetFieldFormat("P. Habitable", PlanetField.IsHabitable, ImportUnits.None),
        new PlanetFieldFormat("P. Hab Moon", PlanetField.IsMoonHabitable, ImportUnits.None),
        new PlanetFieldFormat("P. Confirmed", PlanetField.IsConfirmed, ImportUnits.None),
        new PlanetFieldFormat("P. Disc. Method", PlanetField.DiscMethod, ImportUnits.None),
        new PlanetFieldFormat("P. Disc. Year", PlanetField.DiscYear, ImportUnits.None),
        new StarFieldFormat("S. Name", StarField.Name, ImportUnits.None),
        new StarFieldFormat("S. Name HD", StarField.Name, ImportUnits.None),
        new StarFieldFormat("S. Name HIP", StarField.Name, ImportUnits.None),
        new StarFieldFormat("S. Constellation", StarField.Constellation, ImportUnits.None),
        new StarFieldFormat("S. Type", StarField.Spectrum, ImportUnits.None),
        new StarFieldFormat("S. Mass (SU)", StarField.Mass, ImportUnits.SU),
        new StarFieldFormat("S. Radius (SU)", StarField.Radius, ImportUnits.SU),
        new StarFieldFormat("S. Teff (K)", StarField.Temp, ImportUnits.DegK),
        new StarFieldFormat("S. Luminosity (SU)", StarField.Luminosity, ImportUnits.SU),
        new StarFieldFormat("S. [Fe/H]", StarField.Metallicity, ImportUnits.None),
        new StarFieldFormat("S. Age (Gyrs)", StarField.Age, ImportUnits.GYrs),
        new StarFieldFormat("S. Appar Mag", StarField.ApparentMag, ImportUnits.None),
        new StarFieldFormat("S. Distance (pc)", StarField.Dist, ImportUnits.PC),
        new StarFieldFormat("S. RA (hrs)", StarField.RA, ImportUnits.Deg),
        new StarFieldFormat("S. DEC (deg)", StarField.Dec, ImportUnits.Deg),
        new StarFieldFormat("S. Mag from Planet", StarField.PlanetMag, ImportUnits.None),
        new StarFieldFormat("S. Size from Planet (deg)", StarField.PlanetSize, ImportUnits.Deg),
        new StarFieldFormat("S. No. Planets", StarField.PlanetCount, ImportUnits.None),
        new StarFieldFormat("S. No. Planets HZ", StarField.HabPlanetCount, ImportUnits.None),
        new StarFieldFormat("S. Hab Zone Min (AU)", StarField.HabZoneMin, ImportUnits.AU),
        new StarFieldFormat("S. Hab Zone Max (AU)", StarField.HabZoneMax, ImportUnits.AU)
    };

    /// <summary>
    /// Runs as an iterator so the row loop can pause. onProgress gets a fraction and a "done /
    /// total" label, onFailed gets a reason, and onComplete runs after the data has been published.
    /// </summary>
    public static IEnumerator Import(List<string[]> data, Action<float, string> onProgress, Action<string> onMessage, Action onComplete, Action<string> onFailed)
    {
        ImportData.Reset();
        isValid = true;
        try
        {
            fields = new List<FieldFormat>();
            // Every non-null header cell must match a known format; null cells add no entry to
            // fields.
            for (int i = 0; i < data[0].Length; i++)
            {
                string fieldName = data[0][i];
                if (fieldName != null)
                {
                    // Find returns the first format with exactly this name, or null when the
                    // header is not listed.
                    FieldFormat field = columnFormats.Find(f => f.name == fieldName);
                    if (field != null)
                    {
                        fields.Add(field);
                    }
                    else
                    {
                        Debug.LogError("PRIDETIXData.Import: Invalid field name " + fieldName);
                        isValid = false;
                        // One unknown header stops the scan and, through isValid, fails the import
                        // before any row is read.
                        break;
                    }
                }
            }
        }
        catch (UnityException e)
        {
            // A UnityException while reading headers is reported as progress 1 with the failed
            // label, and its text is passed to onFailed.
            onProgress(1f, UIManager.Translate("lblImportFailed"));
            onFailed(e.ToString());
        }
        if (!isValid)
        {
            onFailed("failed");
            yield break;
        }
        NativeAPI.LogDebug("PRIDETIXData.Import: read " + data.Count + " rows");
        // False when every header cell was null: there is nothing to read the rows with.
        isValid = fields.Count > 0;
        if (!isValid)
        {
            onFailed("failed");
            yield break;
        }
        // Limited builds import all but the last 1000 rows; for example, 5000 rows gives 4000.
        int rowCount = data.Count - 1000;
        // The full version, or the in-app purchase version once planets are unlocked, imports
        // every row.
        if (NativeAPI.me.versionType == NativeAPIVersionType.Full || (NativeAPI.me.versionType == NativeAPIVersionType.IAP && UIManager.isPlanetsUnlocked))
        {
            rowCount = data.Count;
        }
        int processed = 0;
        for (int i = 0; i < rowCount; i++)
        {
            ImportData.ImportFields(i, data[i], fields);
            // processed counts rows since the last pause. Rows 0 to 99 run without a pause,
            // progress is reported and the loop pauses at i = 100, and the same happens every 101
            // rows after that.
            if (processed >= 100)
            {
                // The fraction divides by data.Count and the label shows rowCount; with 5000 rows
                // and the limit applied, i = 100 gives 0.02 and "100 / 4000".
                onProgress((float)i / data.Count, string.Format("{0} / {1}", i, rowCount));
                processed = 0;
                // Yielding null hands control back to whatever drives the iterator, and the loop
                // resumes on its next MoveNext.
                yield return null;
            }
            else
            {
                processed++;
            }
        }
        // Init runs on each system only after every row has been imported.
        foreach (SystemData system in ImportData.systems)
        {
            system.Init();
        }
        // Logged only when ImportData counted stars it left out.
        if (ImportData.starStatsMissing > 0)
        {
            NativeAPI.LogDebug("PRIDETIXData.Import: skipped " + ImportData.starStatsMissing + " stars without enough info");
        }
        // GalaxyManager takes the imported collections before the closing Reset call.
        GalaxyManager.planets = ImportData.planets;
        GalaxyManager.stars = ImportData.stars;
        GalaxyManager.systems = ImportData.systems;
        // The first system becomes both the home system and the current system, so an import must
        // reach this point with at least one system.
        GalaxyManager.solSystem = ImportData.systems[0];
        GalaxyManager.currentSystem = ImportData.systems[0];
        NativeAPI.LogDebug("PRIDETIXData.Import: imported " + GalaxyManager.planets.Count + " planets");
        ImportData.Reset();
        // Called only on success; the failure paths call onFailed and end the iterator instead.
        onComplete();
    }
}
