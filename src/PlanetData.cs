/*
 * Holds one planet's catalogue values (mass and size, temperatures, orbit, habitability figures
 * and class enums) and links it to its system and star. Values arrive either through Predefine,
 * which sets many fields in one call and marks the planet predefined, or by direct field
 * assignment followed by Init. Init attaches the system and star and, when no prefab name exists
 * yet, derives the icon and prefab names from the mass and temperature classes, so it must run
 * after those classes are set. Validity only requires a non-empty name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class PlanetData : TaggableData
{
    /// <summary>
    /// Starting as string.Empty makes isValid fail until a name is assigned, directly or through
    /// Predefine.
    /// </summary>
    public string name = string.Empty, data;
    public List<string> names = new List<string>();

    public SystemData system;
    public StarData star;

    /// <summary>
    /// Predefine sets only mass among the mass figures, so minMass and maxMass stay zero unless
    /// assigned elsewhere.
    /// </summary>
    public float minMass, mass, maxMass, radius, density, gravity, escVelocity;   // mass & size
    /// <summary>
    /// Predefine sets tempEq, tempSurf and surfPressure only; the min/max variants and the solar
    /// flux values keep their defaults.
    /// </summary>
    public float solarFluxMin, solarFlux, solarFluxMax, tempEqMin, tempEq, tempEqMax, tempSurfMin, tempSurf, tempSurfMax, surfPressure; // temperature and atmosphere
    public float mag, appSize;  // visual characteristics
    public float period, semiMajorAxis, ecc, meanDist, inc, omega; // orbit
    public float habZoneDist, habZoneComp, habZoneAtmos, habZoneI, habPrimary, esiInternal, esiSurf, esi, habCat; // habitability
    public PlanetValueSet valueSet;

    public PlanetTempClass tempCls = PlanetTempClass.Undefined;
    public PlanetMassClass massCls = PlanetMassClass.Undefined;
    public PlanetHabClass habCls = PlanetHabClass.Undefined;
    public PlanetAtmosClass atmosCls = PlanetAtmosClass.Undefined;
    public PlanetCompClass compCls = PlanetCompClass.Undefined;

    public string simPrefab = string.Empty, iconName = string.Empty;

    public bool isHabitable = false, isMoonHabitable = false, isConfirmed = false;
    public int discYear;
    public DateTime discDate;
    public PlanetDiscMethod discMethod;

    /// <summary>
    /// Each static value ORs the listed enum members together, giving one combined value that
    /// covers all of them in a bitwise test.
    /// </summary>
    public static PlanetTempClass allTempClasses = PlanetTempClass.Undefined | PlanetTempClass.Hot | PlanetTempClass.Warm | PlanetTempClass.Cold;
    public static PlanetMassClass allPlanetClasses = PlanetMassClass.Undefined | PlanetMassClass.Mercurian | PlanetMassClass.Subterran | PlanetMassClass.Terran | PlanetMassClass.Superterran | PlanetMassClass.Jovian | PlanetMassClass.Neptunian;
    public static PlanetHabClass allHabClasses = PlanetHabClass.Undefined | PlanetHabClass.Hypopsychroplanet | PlanetHabClass.Psychroplanet | PlanetHabClass.Mesoplanet | PlanetHabClass.Thermoplanet | PlanetHabClass.Hyperthermoplanet | PlanetHabClass.NonHabitable;
    public static PlanetAtmosClass allAtmosClasses = PlanetAtmosClass.Undefined | PlanetAtmosClass.MetalsRich | PlanetAtmosClass.HydrogenRich | PlanetAtmosClass.NoAtmosphere ;
    public static PlanetCompClass allCompClasses = PlanetCompClass.Undefined | PlanetCompClass.Gas | PlanetCompClass.RockyIron | PlanetCompClass.RockyWater | PlanetCompClass.WaterGas | PlanetCompClass.Iron;
    public static PlanetDiscMethod allDiscMethods = PlanetDiscMethod.Undefined | PlanetDiscMethod.Transit | PlanetDiscMethod.RadialVelocity | PlanetDiscMethod.MicroLensing | PlanetDiscMethod.PulsarTiming | PlanetDiscMethod.Imaging | PlanetDiscMethod.TTV | PlanetDiscMethod.Astrometry;

    public bool isPredefined = false;

    public void Init(SystemData system, StarData star)
    {
        this.star = star;
        this.system = system;

        // A non-empty simPrefab means the names were already set, for example by Predefine, so
        // they are left untouched.
        if (simPrefab == string.Empty)
        {
            // Falling back to Cold ensures the derived name never contains Undefined for
            // temperature; mass class gets no such fallback.
            if (tempCls == PlanetTempClass.Undefined) tempCls = PlanetTempClass.Cold;
            // Example: massCls Terran and tempCls Warm give iconName "TerranWarm" and simPrefab
            // "pfbTerranWarm".
            iconName = massCls.ToString() + tempCls.ToString();
            simPrefab = "pfb" + iconName;
            if (habCls != PlanetHabClass.NonHabitable)
            {
                // Listed classes pass without action; any other value reaching here, such as
                // Undefined, logs an error naming the system, so system must be non-null in that
                // case.
                switch (habCls)
                {
                    case PlanetHabClass.Hypopsychroplanet:
                        break;

                    case PlanetHabClass.Psychroplanet:
                        break;

                    case PlanetHabClass.Mesoplanet:
                        break;

                    case PlanetHabClass.Thermoplanet:
                        break;

                    case PlanetHabClass.Hyperthermoplanet:
                        break;

                    case PlanetHabClass.NonHabitable:
                        break;

                    default:
                        Debug.LogError("PlanetData.Init: no planet habitability class for " + system.name);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Only the scalars passed here are set; fields not in the parameter list keep their existing
    /// values.
    /// </summary>
    public void Predefine(string name, string iconName, PlanetTempClass tempCls, PlanetMassClass massCls, PlanetHabClass habCls, 
        PlanetAtmosClass atmosCls, PlanetCompClass compCls,
        float mass, float radius, float density, float gravity, float escVelocity, 
        float tempEq, float tempSurf, float surfPressure, 
        float period, float semiMajorAxis, float ecc, float inc, float omega, 
        bool isHabitable, bool isConfirmed, int discYear, PlanetDiscMethod discMethod)
    {
        this.name = name;
        this.iconName = iconName;
        // The prefix always yields a non-empty simPrefab, even for an empty iconName, so a later
        // Init keeps these names.
        simPrefab = "pfb" + iconName;
        this.tempCls = tempCls;
        this.massCls = massCls;
        this.habCls = habCls;
        this.atmosCls = atmosCls;
        this.compCls = compCls;
        this.mass = mass;
        this.radius = radius;
        this.density = density;
        this.gravity = gravity;
        this.escVelocity = escVelocity;

        this.tempEq = tempEq;
        this.tempSurf = tempSurf;
        this.surfPressure = surfPressure;

        this.period = period;
        this.semiMajorAxis = semiMajorAxis;
        this.ecc = ecc;
        this.inc = inc;
        this.omega = omega;

        this.isHabitable = isHabitable;
        this.isConfirmed = isConfirmed;
        this.discYear = discYear;
        this.discMethod = discMethod;

        isPredefined = true;
    }

    public bool isValid()
    {
        return name != string.Empty;
    }

    /// <summary>
    /// Appends a message to the caller's list rather than clearing it, so errors from several
    /// objects can accumulate; the list must be non-null.
    /// </summary>
    public bool isValid(ref List<string> errorLine)
    {
        if (!isValid())
        {
            if (name == string.Empty) errorLine.Add("planet name required");
            return false;
        }
        return true;
    }
}
