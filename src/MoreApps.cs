using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// The more-apps catalogue, as cached in moreapps.xml:
/// <code>
/// &lt;moreapps updated="2015-06-01"&gt;
///   &lt;app id="org.example.other" name="Other" featured="true" url="http://..." icon="http://.../icon.png"&gt;
///     &lt;description lang="en"&gt;...&lt;/description&gt;
///   &lt;/app&gt;
/// &lt;/moreapps&gt;
/// </code>
/// </summary>
public class MoreApps {
	public List<MoreApps_App> apps = new List<MoreApps_App>();
	public DateTime updated = NativeAPI.defaultDate;

	public MoreApps(string xml, bool isFile) {
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xml);

		foreach (XmlElement node in doc.DocumentElement.GetElementsByTagName("app")) {
			MoreApps_App app = new MoreApps_App();
			// Ids compare in lower case, as NativeAPI looks them up.
			app.id = node.GetAttribute("id").ToLower();
			app.name = node.GetAttribute("name");
			app.featured = node.GetAttribute("featured").ToLower() == "true";
			app.url = node.GetAttribute("url");
			app.urlIcon = node.GetAttribute("icon");
			app.pathIcon = Path.Combine(Application.persistentDataPath, app.id + ".png");
			foreach (XmlElement description in node.GetElementsByTagName("description")) {
				app.description[description.GetAttribute("lang").ToLower()] = description.InnerText.Trim();
			}
			apps.Add(app);
		}
	}

	public MoreApps_App FindById(string id) {
		return apps.Find(delegate(MoreApps_App app) { return app.id == id.ToLower(); });
	}
}
