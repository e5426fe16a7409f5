using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;

/// <summary>
/// The space news RSS feed shown by mnuFeed.
/// </summary>
public class Feed {

	public class Entry {
		public string title;
		public string link;
		public string description;
		public DateTime pubDate;
	}

	/// <summary>
	/// Set once the download has ended, worked or not: start-up waits on it.
	/// </summary>
	public bool isReady = false;
	public List<Entry> feedData = new List<Entry>();

	public void Update() {
		isReady = false;
		NativeAPI.me.StartCoroutine(Download());
	}

	private IEnumerator Download() {
		NativeAPI.LogDebug("Feed.Update: downloading " + NativeAPI.urlSpaceFeedXML);
		using (WWW www = new WWW(NativeAPI.urlSpaceFeedXML)) {
			yield return www;

			if (string.IsNullOrEmpty(www.error)) {
				try {
					feedData = Parse(www.text);
				}
				catch (Exception e) {
					NativeAPI.LogDebug("Feed.Update: parse error " + e.Message);
				}
			}
			else {
				NativeAPI.LogDebug("Feed.Update: " + www.error);
			}
		}

		isReady = true;
		if (NativeAPI.onFeedReady != null) {
			NativeAPI.onFeedReady();
		}
	}

	/// <summary>
	/// Every RSS item in document order; the description loses its HTML, since labels show plain
	/// text.
	/// </summary>
	public static List<Entry> Parse(string xml) {
		List<Entry> entries = new List<Entry>();
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xml);
		foreach (XmlNode item in doc.GetElementsByTagName("item")) {
			Entry entry = new Entry();
			entry.title = Text(item, "title");
			entry.link = Text(item, "link");
			entry.description = WebUtility.HtmlDecode(Regex.Replace(Text(item, "description"), "<[^>]*>", string.Empty)).Trim();
			DateTime.TryParse(Text(item, "pubDate"), CultureInfo.InvariantCulture, DateTimeStyles.None, out entry.pubDate);
			entries.Add(entry);
		}
		return entries;
	}

	private static string Text(XmlNode item, string name) {
		XmlNode node = item[name];
		return (node == null) ? string.Empty : node.InnerText.Trim();
	}
}
