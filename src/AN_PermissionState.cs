/// <summary>
/// Denied is -1, so a zero default reads as granted.
/// </summary>
public enum AN_PermissionState
{
/**
     * {@link PackageManager#PERMISSION_GRANTED}
     */

PERMISSION_GRANTED = 0,
/**
     * {@link PackageManager#PERMISSION_DENIED}
     */

PERMISSION_DENIED = -1,
}
