/// <summary>
/// App request state: pending by default, or deleted.
/// </summary>
public enum FB_AppRequestState
{
Pending,
Deleted,
}
