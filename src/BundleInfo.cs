/// <summary>
/// The build's identity, which the engine writes at build time; neutral values here.
/// </summary>
public static class BundleInfo {
	public static string productName = "Program";
	public static string bundleIdentifier = "org.example.program";
	public static string bundleVersion = "1.0";
}
