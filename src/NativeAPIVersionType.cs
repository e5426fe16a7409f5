/// <summary>
/// Free carries ads; IAP carries ads and unlocks through an in-app purchase; Full is the separate
/// paid build.
/// </summary>
public enum NativeAPIVersionType {
	Free,
	IAP,
	Full
}
