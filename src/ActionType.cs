/// <summary>
/// One queued navigation step; NavigationAction.target holds what the step flies to.
/// </summary>
public enum ActionType
{
    ZoomOut,
    FlyToSystem,
    FlyToStar,
    FlyToPlanet
}
