using System.Collections.Generic;

/// <summary>
/// One app of the more-apps catalogue.
/// </summary>
public class MoreApps_App {
	public string id = string.Empty;
	public string name = string.Empty;
	public bool featured;
	public string url = string.Empty;
	public string urlIcon = string.Empty;
	/// <summary>
	/// Where the icon is cached in persistentDataPath.
	/// </summary>
	public string pathIcon = string.Empty;
	/// <summary>
	/// Keyed by the lower-case language code, e.g. "en".
	/// </summary>
	public Dictionary<string, string> description = new Dictionary<string, string>();
}
