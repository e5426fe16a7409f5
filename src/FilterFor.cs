/// <summary>
/// Single bits, because mnuPopupSelect ticks an option when its bits lie inside the current value;
/// with Planet = 0 both options would show ticked.
/// </summary>
public enum FilterFor
{
    Planet = 1,
    Star = 2,
}
