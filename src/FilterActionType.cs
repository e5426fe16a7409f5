/// <summary>
/// Whether mnuFilterSelect is picking a filter to open or a name to save under.
/// </summary>
public enum FilterActionType
{
    Open,
    Save,
}
