/// <summary>
/// The steps of the camera's journey, in the order a flight passes them: out in the starfield, to
/// a system, into it, and back out.
/// </summary>
public enum GalaxyState
{
    Starfield,
    TravellingToSystem,
    ArrivingAtSystem,
    ArrivedAtSystem,
    EnteringSystem,
    InSystem,
    LeavingSystem,
    DepartingSystem
}
