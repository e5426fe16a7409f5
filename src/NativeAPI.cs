/*
 * Central singleton that sets up analytics, logs events, opens store and share links, and keeps a
 * cached list of other apps to promote. Awake registers the first instance in the static me field
 * and records whether this is a first run. The static methods then read settings such as target
 * and versionType from that instance, so Awake must have run before they are called. Init decides
 * whether analytics is on and sets isReady, which gates every analytics-sending Log method except
 * the two purchase ones. UpdateMoreApps loads moreapps.xml from persistent storage and starts a
 * coroutine on me to refresh it when it is more than a day old; GetMoreAppsSelection and
 * GetRandomApp then pick from moreApps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class NativeAPI : MonoBehaviour {
	public const string defMoreApps = "moreapps";
	public const string defSpaceFeed = "spacefeed";

	/// <summary>
	/// Last write time of the cached moreapps.xml, or defaultDate when no cache was loaded;
	/// UpdateMoreApps compares it with now to decide whether a download is due.
	/// </summary>
	public static DateTime moreAppsUpdated;
	/// <summary>
	/// Far enough in the past that a missing or unreadable cache always counts as more than a day
	/// old.
	/// </summary>
	public static DateTime defaultDate = DateTime.Parse("01 January 1990");

	/// <summary>
	/// Parsed app list, null until UpdateMoreApps loads the cache or a download completes;
	/// ShareApp, GetMoreAppsSelection and GetRandomApp read it directly, so it must be set before
	/// they run.
	/// </summary>
	public static MoreApps moreApps;
	public static Feed spaceFeed = new Feed();

	/// <summary>
	/// Invoked at the end of Init, after isReady is already true.
	/// </summary>
	public static Action onReady;
	public static Action onFeedReady;

	/// <summary>
	/// First instance to run Awake; the static methods that read settings go through it, so it must
	/// exist before they are called.
	/// </summary>
	public static NativeAPI me;
	/// <summary>
	/// Set by Init; the analytics event methods send nothing while it is false.
	/// </summary>
	public static bool isReady = false;
	/// <summary>
	/// Computed from PlayerPrefs in Awake; when true, Init sends a New install event.
	/// </summary>
	[HideInInspector]
	public bool isNewInstall = true;
	/// <summary>
	/// True only when Init found a non-empty analytics key for a target other than Squaggle.
	/// </summary>
	private static bool hasAnalytics = false;

	/// <summary>
	/// Set by UpdateMoreApps and written by DownloadMoreApps, so UpdateMoreApps must run before a
	/// download starts.
	/// </summary>
	private static string pathMoreAppsXML;
	/// <summary>
	/// A lower-case target name and .xml are appended to this base to form the list URL.
	/// </summary>
	private static string urlMoreAppsXML = "http://data.ralvevel.example/moreapps/";
	// The base above with the target's file name; the base itself stays as it is.
	private static string urlMoreAppsTargetXML;
	/// <summary>
	/// GotoMoreApps appends a view name such as google or all.
	/// </summary>
	private static string urlMoreApps = "http://apps.ralvevel.example/apps/?view=";
	public static string urlSpaceFeedXML = "http://apps.ralvevel.example/category/space-exploration/feed/";
	public static string urlSpaceTwitter = "https://twitter.com/ralvevelapps/";

	public string urlHome = "http://apps.ralvevel.example";
	public string urlFAQ;
	public string urlAppHomePage;
	public string urlAppGooglePlay;
	public string urlAppAmazon;
	public string urlAppIOS;
	[HideInInspector]
	public string urlAndroid;
	[HideInInspector]
	public string urlAppSamsung;
	[HideInInspector]
	public string urlAppSlideMe;
	[HideInInspector]
	public string urlAppGetJar;
	[HideInInspector]
	public string urlAppMobango;

	/// <summary>
	/// Store build target; it selects the share, rate and more-apps URLs, and Squaggle turns
	/// analytics off.
	/// </summary>
	[HideInInspector]
	public NativeAPITarget target;
	/// <summary>
	/// Full makes Init use fullGoogleAnalyticsKey; any other value uses freeGoogleAnalyticsKey.
	/// </summary>
	public NativeAPIVersionType versionType;
	[HideInInspector]
	public bool isDebug;
	[HideInInspector]
	public NativeAPISplitType splitType;
	/// <summary>
	/// Init concatenates this with the chosen per-version key to form the tracker ID.
	/// </summary>
	[HideInInspector]
	public string analyticsKeyPrefix = "UA-00000000-";
	public string freeProductName, freeProductId, freeGoogleAnalyticsKey;
	public string iapProductName, iapProductId, iapGoogleAnalyticsKey;
	public string fullProductName, fullProductId, fullGoogleAnalyticsKey;

	/// <summary>
	/// Renames the GameObject from the current settings; target GooglePlay, versionType Full,
	/// bundle version 1.2 and isDebug on give [GooglePlay Full v1.2 debug].
	/// </summary>
	public void UpdateName() {
		string debugMsg = string.Empty;
		if (isDebug) { debugMsg = " debug"; }
		name = "[" + target + " " + versionType + " v" + BundleInfo.bundleVersion + debugMsg + "]";
	}

	/// <summary>
	/// Registers the singleton and flags first runs; a second instance only logs an error and does
	/// not replace me.
	/// </summary>
	private void Awake() {
		if (me == null) {
			me = this;
		}
		else {
			Debug.LogError("NativeAPI.Awake: me already assigned");
		}

		// Keeps the object alive across scene loads so coroutines started on me keep running.
		DontDestroyOnLoad (gameObject);
		Debug.Log("NativeAPI: " + BundleInfo.productName + " v" + BundleInfo.bundleVersion + " " + target);
		CheckNewInstall();
	}

	/// <summary>
	/// Requires Awake to have set me. The tracker is started before its ID is set, and the New
	/// install event is sent only after that. isReady is set before onReady fires, so handlers can
	/// log events immediately.
	/// </summary>
	public static void Init() {
		if (me.target != NativeAPITarget.Squaggle) {
			string key = (me.versionType == NativeAPIVersionType.Full) ? me.fullGoogleAnalyticsKey : me.freeGoogleAnalyticsKey;
			if (key != string.Empty) {
				hasAnalytics = true;
				AndroidGoogleAnalytics.instance.StartTracking();
				AndroidGoogleAnalytics.instance.SetTrackerID(me.analyticsKeyPrefix + key);
				if (me.isNewInstall) {
					AndroidGoogleAnalytics.instance.SendEvent("New install", me.target.ToString(), string.Empty, 0);
				}
			}
			else {
				hasAnalytics = false;
			}
		}
		else {
			hasAnalytics = false;
		}

		spaceFeed.Update();

		LogDebug("NativeAPI.Init: isReady");
		isReady = true;
		if (onReady != null) {
			onReady();
		}
	}

	private void OnDestroy() {
		
	}

	/// <summary>
	/// An empty appScreen sends a view without a screen name.
	/// </summary>
	public static void LogView(string appScreen="") {
		if (isReady && hasAnalytics) {
			LogDebug("NativeAPI.LogView");
			if (appScreen == string.Empty) {
				AndroidGoogleAnalytics.instance.SendView();
			}
			else {
				AndroidGoogleAnalytics.instance.SendView(appScreen);
			}
		}
	}

	/// <summary>
	/// Passes score as the final numeric argument, where the click events pass 0.
	/// </summary>
	public static void LogScore(string levelId, long score) {
		if (isReady && hasAnalytics) {
			AndroidGoogleAnalytics.instance.SendEvent("Stats", "Score", levelId, score);
		}
	}

	/// <summary>
	/// Only writes a debug log; no analytics event is sent.
	/// </summary>
	public static void LogReferrer(string referrer) {
		LogDebug("NativeAPI.LogReferrer: " + referrer);
	}

	/// <summary>
	/// Shared by the LogClick helpers below, which only fix the action name.
	/// </summary>
	public static void LogClick(string action, string source) {
		if (isReady && hasAnalytics) {
			AndroidGoogleAnalytics.instance.SendEvent("Click", action, source, 0);
		}
	}

	public static void LogAdFailedToLoad(string action, string source) {
		if (isReady && hasAnalytics) {
			AndroidGoogleAnalytics.instance.SendEvent("Ad", action, source, 0);
		}
	}

	public static void LogAdProviderRequestFailed(string action, string source) {
		if (isReady && hasAnalytics) {
			AndroidGoogleAnalytics.instance.SendEvent("AdProvider", action, source, 0);
		}
	}

	public static void LogClickLeaderboards(string source) {
		LogClick("Leaderboards", source);
	}

	public static void LogClickAchievements(string source) {
		LogClick("Achievements", source);
	}

	public static void LogClickRate(string source) {
		LogClick("Rate", source);
	}

	public static void LogClickMoreApps(string source) {
		LogClick("More apps", source);
	}

	public static void LogClickAppItem(string source) {
		LogClick("AppItem", source);
	}

	public static void LogClickQuit(string source) {
		LogClick("Quit", source);
	}

	public static void LogClickHomeURL(string source) {
		LogClick("URL home", source);
	}

	public static void LogClickAppURL(string source) {
		LogClick("URL App", source);
	}

	public static void LogClickShare(string source) {
		LogClick("Share", source);
	}

	/// <summary>
	/// Sends without checking isReady or hasAnalytics, unlike the other event methods.
	/// </summary>
	public static void LogPurchaseSuccess(string productId) {
		AndroidGoogleAnalytics.instance.SendEvent ("Purchase", productId, "Success", 0);
	}

	/// <summary>
	/// The failure reason goes where LogPurchaseSuccess puts Success.
	/// </summary>
	public static void LogPurchaseFailed(string productId, string reason) {
		AndroidGoogleAnalytics.instance.SendEvent ("Purchase", productId, reason, 0);
	}

	/// <summary>
	/// Logs regardless of isDebug.
	/// </summary>
	public static void LogChecklist(string msg) {
		Debug.Log("CL: " + msg);
	}

	/// <summary>
	/// Before Awake has set me every message is logged; afterwards only when isDebug is set on the
	/// instance.
	/// </summary>
	public static void LogDebug(string msg) {
		if (me == null) {
			Debug.Log(msg);
		}
		else {
			if (me.isDebug) {
				Debug.Log(msg);
			}
		}
	}

	/// <summary>
	/// A missing RunOnce preference counts as a first run, and 1 is stored at once, so only the
	/// first launch sees isNewInstall true. Save writes the value immediately instead of waiting
	/// for the preferences to be flushed later.
	/// </summary>
	private void CheckNewInstall() {
		isNewInstall = (PlayerPrefs.GetInt ("RunOnce", 0) == 0);
		if (isNewInstall) {
			LogDebug("NativeAPI.CheckNewInstall: is a new install");
			PlayerPrefs.SetInt ("RunOnce", 1);
			PlayerPrefs.Save();
		}
		else {
			LogDebug("NativeAPI.CheckIfNewInstall: is an existing install");
		}
	}

	/// <summary>
	/// GooglePlay, Android, Amazon and iOS get their own view; every other target, such as GetJar
	/// or SlideMe, falls through to all. The click is logged after the URL is opened.
	/// </summary>
	public static void GotoMoreApps(string source) {

		string destURL = string.Empty;
		switch (me.target) {
		case NativeAPITarget.GooglePlay: destURL = urlMoreApps + "google"; break;
		case NativeAPITarget.Android: destURL = urlMoreApps + "android"; break;
		case NativeAPITarget.Amazon: destURL = urlMoreApps + "amazon"; break;
		case NativeAPITarget.iOS: destURL = urlMoreApps + "ios"; break;
		default: destURL = urlMoreApps + "all"; break;
		}
		Application.OpenURL (destURL);
		LogClickMoreApps(source);
	}

	/// <summary>
	/// Opens the page without logging a click; source is not used.
	/// </summary>
	public static void GotoAppHomePage(string source) {
		Application.OpenURL(me.urlAppHomePage);
	}

	/// <summary>
	/// Replaces msg with this app's more-apps description when one exists for the lower-cased
	/// language, then puts the target's store URL on its own line, so msg Hi and URL u become
	/// Hi\nu.
	/// </summary>
	public static void ShareApp(string title, string msg, string source, string language) {
		MoreApps_App moreAppsApp = moreApps.FindById(BundleInfo.bundleIdentifier.ToLower());
		if (moreAppsApp != null) {
			if (moreAppsApp.description.ContainsKey(language.ToLower())) {
				LogDebug("DropGame.ShareApp: Sharing moreapps description for " + BundleInfo.bundleIdentifier);
				msg = moreAppsApp.description[language.ToLower()];
			}
		}

		string appURL = string.Empty;
		// Targets without a store-specific case, such as Squaggle, share urlAppHomePage.
		switch (me.target) {
		case NativeAPITarget.GooglePlay: appURL = string.Format("{0}", me.urlAppGooglePlay); break;
		case NativeAPITarget.Amazon: appURL = string.Format("{0}", me.urlAppAmazon); break;
		case NativeAPITarget.iOS: appURL = string.Format("{0}", me.urlAppIOS); break;
		case NativeAPITarget.SlideMe: appURL = string.Format("{0}", me.urlAppSlideMe); break;
		case NativeAPITarget.GetJar: appURL = string.Format("{0}", me.urlAppGetJar); break;
		case NativeAPITarget.Mobango: appURL = string.Format("{0}", me.urlAppMobango); break;
		case NativeAPITarget.Android: appURL = string.Format("{0}", me.urlAndroid); break;
		default: appURL = string.Format("{0}", me.urlAppHomePage); break;
		}

		AndroidSocialGate.StartShareIntent(title, string.Format("{0}\n{1}", msg, appURL), "");
		LogDebug(string.Format("NativeAPI.ShareApp: ('{0}', '{1}', '{2}')", title, msg, appURL));
		LogClickShare(source);
	}

	/// <summary>
	/// Returns other apps in random order, keeping every featured app and dropping random
	/// non-featured ones until the total reaches count; if the featured apps alone exceed count,
	/// all of them are still returned. With count 4, two featured and five others, three others are
	/// removed and the remaining four are shuffled.
	/// </summary>
	public static List<MoreApps_App> GetMoreAppsSelection(int count=4) {
		if (BundleInfo.bundleIdentifier == string.Empty) {
			Debug.LogError("NativeAPI.GetMoreAppsSelection: BundleInfo.bundleIdentifier is blank");
		}
		// Reduces the bundle identifier to a bare app name; lite names map to the full name, so
		// the Contains test below excludes both editions.
		string currentApp = BundleInfo.bundleIdentifier.ToLower()
			.Replace(".ralvevel.org", string.Empty)
			.Replace("com.ralvevel.", string.Empty)
			.Replace("org.ralvevel.", string.Empty)
			.Replace("solarexplorerlite", "solarexplorer")
			.Replace("exoplanetexplorerlite", "exoplanetexplorer");

		List<MoreApps_App> apps = new List<MoreApps_App>();
		List<MoreApps_App> appsFeatured = new List<MoreApps_App>();

		foreach (MoreApps_App app in moreApps.apps) {
			// Substring match: any app id that contains the current name is skipped.
			if (!app.id.Contains(currentApp)) {
				if (app.featured) {
					appsFeatured.Add(app);
				}
				else {
					apps.Add(app);
				}
			}
		}

		// Removes only non-featured apps, so the loop also stops when they run out.
		while (apps.Count > 0 && (apps.Count + appsFeatured.Count) > count) {
			apps.RemoveAt(UnityEngine.Random.Range(0, apps.Count));
		}

		foreach (MoreApps_App app in appsFeatured) {
			apps.Add(app);
		}

		// appsFeatured is reused as the output list for the shuffle.
		appsFeatured.Clear();
		// Moves a randomly chosen element into the result until none are left, producing a random
		// order.
		while (apps.Count > 0) {
			int index = UnityEngine.Random.Range(0, apps.Count);
			MoreApps_App app = apps[index];
			appsFeatured.Add(app);
			apps.Remove(app);
		}

		return appsFeatured;
	}

	/// <summary>
	/// Applies the same exclusion as GetMoreAppsSelection but prefers featured apps: a non-featured
	/// app is returned only when no featured one remains, and null when nothing is left.
	/// </summary>
	public static MoreApps_App GetRandomApp() {
		if (BundleInfo.bundleIdentifier == string.Empty) {
			Debug.LogError("NativeAPI.GetMoreAppsSelection: BundleInfo.bundleIdentifier is blank");
		}
		string currentApp = BundleInfo.bundleIdentifier.ToLower()
			.Replace(".ralvevel.org", string.Empty)
			.Replace("com.ralvevel.", string.Empty)
			.Replace("org.ralvevel.", string.Empty)
			.Replace("solarexplorerlite", "solarexplorer")
			.Replace("exoplanetexplorerlite", "exoplanetexplorer");
		
		List<MoreApps_App> appsFeatured = new List<MoreApps_App>();
		List<MoreApps_App> apps = new List<MoreApps_App>();

		foreach (MoreApps_App app in moreApps.apps) {
			if (!app.id.Contains(currentApp)) {
				if (app.featured) {
					appsFeatured.Add(app);
				}
				else {
					apps.Add(app);
				}
			}
		}

		if (appsFeatured.Count > 0) {
			return appsFeatured[UnityEngine.Random.Range(0, appsFeatured.Count)];
		}

		if (apps.Count > 0) {
			return apps[UnityEngine.Random.Range(0, apps.Count)];
		}

		return null;
	}

	/// <summary>
	/// GetJar builds use the Android list. If the cache file exists but fails to parse, moreApps
	/// stays null and moreAppsUpdated stays at defaultDate, so the age test below still starts a
	/// download.
	/// </summary>
	public static void UpdateMoreApps() {
		pathMoreAppsXML = Path.Combine (Application.persistentDataPath, "moreapps.xml");
		if (Application.isEditor) Debug.Log("NativeAPI.UpdateMoreApps: data path = " + pathMoreAppsXML);

		if (me.target == NativeAPITarget.GetJar) {
			urlMoreAppsTargetXML = urlMoreAppsXML + NativeAPITarget.Android.ToString().ToLower() + ".xml";
		}
		else {
			urlMoreAppsTargetXML = urlMoreAppsXML + me.target.ToString().ToLower() + ".xml";
		}
		LogDebug("UpdateMoreApps: " + urlMoreAppsTargetXML);
		moreApps = null;
		moreAppsUpdated = defaultDate;

		if (File.Exists (pathMoreAppsXML)) {
			try {
				moreApps = new MoreApps(File.ReadAllText(pathMoreAppsXML), false);
				moreAppsUpdated = File.GetLastWriteTime(pathMoreAppsXML);
			}
			catch(Exception e) {
				LogDebug("NativeAPI.UpdateMoreApps: load from cache error " + e.Message);
			}
		}

		try {
			// Abs makes a write time in the future count as age as well; a file written 30 hours
			// ago gives 1.25 days and triggers a download.
			float lastUpdateDays = Mathf.Abs (((float)(DateTime.Now - moreAppsUpdated).TotalDays));
			if (!File.Exists (pathMoreAppsXML) || (lastUpdateDays > 1f)) {
				me.StartCoroutine (DownloadMoreApps ());
			}
		}
		catch(Exception e) {
			LogDebug("NativeAPI.UpdateMoreApps: download error " + e.Message);
		}
	}

	/// <summary>
	/// Runs as a coroutine on me. On success with a non-empty body it replaces moreApps, stamps its
	/// updated time and overwrites the cache, whose new write time restarts the one-day check. On
	/// failure the current list and file stay as they are.
	/// </summary>
	public static IEnumerator DownloadMoreApps() {
		LogDebug ("NativeAPI.DownloadMoreApps: Downloading " + pathMoreAppsXML + " from " + urlMoreAppsTargetXML);
		using (WWW www = new WWW (urlMoreAppsTargetXML)) {
			yield return www;

			if (www.isDone && string.IsNullOrEmpty (www.error)) {
				if (www.bytesDownloaded > 0) {
					moreApps = new MoreApps(www.text, false);
					moreApps.updated = DateTime.Now;
					File.WriteAllText(pathMoreAppsXML, www.text);
				}
			}
			else {
				if (!string.IsNullOrEmpty (www.error)) {
					LogDebug ("nativeAPI.DownloadMoreApps: " + www.error);
				}
			}
		}
	}

	/// <summary>
	/// Synchronous version for an explicit target: it polls until the request finishes and returns
	/// the body, or an empty string on error.
	/// </summary>
	public static string DownloadMoreAppsXML(NativeAPITarget target) {
		string url = urlMoreAppsXML + target.ToString().ToLower() + ".xml";
		LogDebug ("NativeAPI.DownloadMoreAppsXML: Downloading " + url);
		using (WWW www = new WWW (url)) {
			while (!www.isDone) {
			}

			if (string.IsNullOrEmpty (www.error)) {
				return www.text;
			}
			else {
				LogDebug ("NativeAds.DownloadAdsXML: " + www.error);
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// Starts one coroutine for each app whose icon file is missing or more than two days old;
	/// fresher icons are kept.
	/// </summary>
	public static void UpdateAppsIcons(List<MoreApps_App> apps) {
		LogDebug ("NativeAPI.DownloadMoreAppsIcons: downloading");
		foreach (MoreApps_App app in apps) {
			if (!File.Exists (app.pathIcon)) {
				LogDebug ("NativeAPI.DownloadMoreApps: Downloading icon " + app.urlIcon);
				me.StartCoroutine (DownloadMoreAppsIcon (app.urlIcon, app.pathIcon));
			}
			else {
				float lastUpdateDays = Mathf.Abs (((float)(DateTime.Now - File.GetLastWriteTime(app.pathIcon)).TotalDays));
				if (lastUpdateDays > 2f) {
					me.StartCoroutine (DownloadMoreAppsIcon (app.urlIcon, app.pathIcon));
				}
				else {
					LogDebug ("NativeAPI.DownloadMoreApps: icon already exists " + app.urlIcon);
				}
			}
		}
	}

	/// <summary>
	/// Decodes the response into a texture, writes it as PNG at path, then destroys the texture;
	/// LoadImageIntoTexture replaces the initial 4x4 size.
	/// </summary>
	public static IEnumerator DownloadMoreAppsIcon(string url, string path) {
		using (WWW www = new WWW (url)) {
			yield return www;
			
			if (www.isDone && string.IsNullOrEmpty (www.error)) {
				Texture2D texture = new Texture2D(4, 4, TextureFormat.ARGB32, false);
				www.LoadImageIntoTexture(texture);
				File.WriteAllBytes(path, texture.EncodeToPNG());
				Destroy(texture);
			}
		}
	}

	/// <summary>
	/// GooglePlay builds a details link from the bundle identifier, Amazon and iOS use their
	/// configured links, and every other target falls back to urlAppGooglePlay.
	/// </summary>
	public static void RateApp(string source) {
		string destURL = string.Empty;
		switch (me.target) {
		case NativeAPITarget.GooglePlay: destURL = "https://play.google.com/store/apps/details?id=" + BundleInfo.bundleIdentifier; break;
		case NativeAPITarget.Amazon: destURL = me.urlAppAmazon; break;
		case NativeAPITarget.iOS: destURL = me.urlAppIOS; break;
		default: destURL = me.urlAppGooglePlay; break;
		}
		Application.OpenURL (destURL);
		LogClickRate(source);
	}
}
