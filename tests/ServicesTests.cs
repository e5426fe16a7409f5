/*
 * Drives the app end to end through AppRun scripts for its service features and checks the
 * transcript each run prints, then tests the service rules directly against Feed, MoreApps,
 * NativeAPI and the interstitial queue. The job tests start a throwaway loopback HTTP server with
 * Serve for the feed or catalogue, pass its URL on the command line, and match the OpenURL, Share,
 * Billing and Analytics lines in the output. The rule tests share static state such as
 * NativeAPI.moreApps and the queue's period and cooldown counters, so they run in the "statics"
 * collection and set every value they rely on before calling.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>
/// The space feed, more apps, store links, unlock offer, interstitials, analytics and the two
/// Dropbox demo pages, driven as a user would.
/// </summary>
public class ServicesJobTests
{
	/// <summary>
	/// Script prefix for the job tests: let the app start, then answer the language chooser with
	/// English so the label checks below match English text.
	/// </summary>
	const string Start = "wait 5\nclick English\n";

	/// <summary>
	/// Catalogue holding this app's own id, a featured app with English and German descriptions,
	/// and an app with an English description only; the tests rely on this app being left out and
	/// on German falling back to English.
	/// </summary>
	const string MoreAppsXml = "<moreapps updated=\"2015-06-01\">"
		+ "<app id=\"org.example.program\" name=\"Program\" url=\"http://127.0.0.1/self\"><description lang=\"en\">Fly the stars.</description>"
		+ "<description lang=\"de\">Fliege zu den Sternen.</description></app>"
		+ "<app id=\"org.example.alpha\" name=\"Alpha\" featured=\"true\" url=\"http://127.0.0.1/alpha\"><description lang=\"en\">Alpha app</description>"
		+ "<description lang=\"de\">Alpha-App</description></app>"
		+ "<app id=\"org.example.beta\" name=\"Beta\" url=\"http://127.0.0.1/beta\"><description lang=\"en\">Beta app</description></app>"
		+ "</moreapps>";

	/// <summary>
	/// Serves body at a free port of 127.0.0.1 until disposed; returns the listener and its URL.
	/// </summary>
	static HttpListener Serve(string body, out string url)
	{
		// Port 0 asks the OS for a free loopback port; the probe only learns its number and then
		// releases it for the HttpListener.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		// HttpListener prefixes must end in a slash; every request under /feed/ gets the same
		// body.
		url = "http://127.0.0.1:" + port + "/feed/";
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(url);
		listener.Start();
		// A background thread answers each request, so an open listener never keeps the test
		// process alive.
		new Thread(() =>
		{
			try
			{
				while (true)
				{
					// GetContext blocks until a request comes in; disposing the listener makes it
					// throw, and the empty catch ends the thread.
					HttpListenerContext c = listener.GetContext();
					byte[] bytes = Encoding.UTF8.GetBytes(body);
					// The length comes from the UTF-8 byte count, not the string length, so a body
					// with non-ASCII text is sent whole.
					c.Response.ContentLength64 = bytes.Length;
					c.Response.OutputStream.Write(bytes, 0, bytes.Length);
					c.Response.Close();
				}
			}
			catch (Exception) { }
		}) { IsBackground = true }.Start();
		return listener;
	}

	/// <summary>
	/// Builds an RSS 2.0 channel with count items numbered from 1; titles pad to two digits while
	/// links use the bare number, so Rss(12) gives "News 01" to "News 12" and item 2 links to
	/// /news2.
	/// </summary>
	static string Rss(int count)
	{
		StringBuilder sb = new StringBuilder("<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>Space</title>");
		for (int i = 1; i <= count; i++)
			sb.AppendFormat("<item><title>News {0:00}</title><link>http://127.0.0.1/news{0}</link><description>Story {0}</description>"
				+ "<pubDate>Mon, 01 Jan 2024 10:00:00 GMT</pubDate></item>", i);
		return sb.Append("</channel></rss>").ToString();
	}

	/// <summary>
	/// A data folder holding the cached more-apps catalogue.
	/// </summary>
	static string WithMoreApps()
	{
		// Writing the catalogue into a fresh data folder gives the app its more-apps list without
		// a --moreapps server.
		string data = AppRun.NewFolder();
		File.WriteAllText(Path.Combine(data, "moreapps.xml"), MoreAppsXml);
		return data;
	}

	[Fact]
	public void Space_feed_shows_ten_served_items_and_its_buttons_act()
	{
		using HttpListener server = Serve(Rss(12), out string url);
		// Twelve items are served, yet the dump shows News 10 and not News 11, so the feed lists
		// at most ten; the share text is this app's name and English description from the cached
		// catalogue, and clicking a story title opens its link.
		string output = AppRun.RunIn(WithMoreApps(), Start + "screen\nclick mnuFeed/btnFAQ\nclick mnuFeed/btnShare\n"
			+ "click mnuFeed/btnTwitter\nclick \"News 02\"\nclick mnuFeed/btnMoreApps\nscreen", "--feed", url);
		Assert.Contains("windows: mnuFeed", output);
		Assert.Contains("lblTitle: News 10", output);
		Assert.DoesNotContain("lblTitle: News 11", output);
		Assert.Contains("OpenURL: http://apps.ralvevel.example/faq/", output);
		Assert.Contains("Share: Program\nFly the stars.\n", output);
		Assert.Contains("OpenURL: https://twitter.com/", output);
		Assert.Contains("OpenURL: http://127.0.0.1/news2", output);
		Assert.Contains("windows: mnuFeed, mnuMoreApps", output);
	}

	[Fact]
	public void More_apps_downloads_the_catalogue_lists_the_other_apps_and_opens_the_tapped_one()
	{
		using HttpListener server = Serve(Rss(1), out string url);
		using HttpListener appsServer = Serve(MoreAppsXml, out string appsUrl);
		string data = AppRun.NewFolder();
		// Choosing Deutsch first makes the list pick German descriptions where they exist; the
		// catalogue saved to the data folder must equal the served body exactly.
		string output = AppRun.RunIn(data, "wait 5\nclick Deutsch\nclick mnuFeed/btnMoreApps\nscreen\nclick Beta",
			"--feed", url, "--moreapps", appsUrl);
		Assert.Equal(MoreAppsXml, File.ReadAllText(Path.Combine(data, "moreapps.xml")));
		// German where the catalogue has it, else English; never this app itself.
		Assert.Contains("lblDescription: Alpha-App", output);
		Assert.Contains("lblDescription: Beta app", output);
		Assert.DoesNotContain("lblName: Program", output);
		Assert.Contains("OpenURL: http://127.0.0.1/beta", output);
	}

	/// <summary>
	/// Each row gives a build target, the expected rate link, the store-page query and the
	/// share-link path; one script shares, closes the feed, then clicks rate, store page and home
	/// page.
	/// </summary>
	[Theory]
	[InlineData("GooglePlay", "https://play.google.com/store/apps/details?id=org.example.program", "view=google", "/program/googleplay/")]
	[InlineData("Amazon", "http://apps.ralvevel.example/program/amazon/", "view=amazon", "/program/amazon/")]
	public void Store_links_follow_the_build_target(string target, string rate, string store, string share)
	{
		using HttpListener server = Serve(Rss(1), out string url);
		string output = AppRun.RunIn(WithMoreApps(), Start + "click mnuFeed/btnShare\nclick mnuFeed/btnClose\nclick btnRate\nclick btnStorePage\nclick btnHomePage",
			"--feed", url, "--target", target);
		Assert.Contains("OpenURL: " + rate + "\n", output);
		Assert.Contains("OpenURL: http://apps.ralvevel.example/apps/?" + store + "\n", output);
		Assert.Contains("OpenURL: http://apps.ralvevel.example/program/\n", output);
		// The share text ends with the target's own link on the line after the description.
		Assert.Contains("Fly the stars.\nhttp://apps.ralvevel.example" + share + "\n", output);
	}

	[Fact]
	public void Unlock_offer_purchase_is_refused_and_free_kindle_build_opens_the_store()
	{
		// The same clicks run in two builds: the IAP build asks billing, which answers not
		// purchased, while the free build with the other target opens a store page and never
		// reaches billing.
		string commands = Start + "click btnUnlock\nclick mnuAd/btnBuy\nscreen";
		string iap = AppRun.Run(commands, "--version", "IAP");
		Assert.Contains("Billing: purchase org.example.program.unlock: not purchased", iap);
		// The offer stays open under the message: nothing was unlocked.
		Assert.Contains("windows: mnuAd, mnuMsg", iap);
		Assert.Contains("mnuMsg/lblMsg: The purchase did not go through. | not purchased", iap);
		string kindle = AppRun.Run(commands, "--version", "Free", "--target", "AmazonKindle");
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=org.example.exoplanetexplorer", kindle);
		Assert.DoesNotContain("Billing:", kindle);
	}

	[Fact]
	public void Interstitial_without_an_ad_still_opens_the_window_and_debug_build_shows_its_own()
	{
		// In the IAP build the filter window opens even though no interstitial is shown first.
		string ads = AppRun.Run(Start + "click btnFilter\nscreen", "--version", "IAP");
		Assert.Contains("windows: mnuFilter\n", ads);
		// Each chunk after the split holds one screen dump plus the commands up to the next dump,
		// so debug[1] also carries the error from clicking btnFilter while the debug interstitial
		// is open, and debug[2] shows the options window that opens once it is closed.
		string[] debug = AppRun.Run(Start + "click btnOptions\nscreen\nclick btnFilter\nclick NativeAdsDebugInterstitial/btnClose\nscreen\n"
			+ "key Escape\nclick btnFilter\nscreen\nclick mnuFilter/btnClose\nwait 90\nclick btnFilter\nscreen", "--version", "Free", "--debug").Split("> screen");
		Assert.Contains("windows: \n", debug[1]);
		Assert.Contains("NativeAdsDebugInterstitial/lblCaption: Debug interstitial", debug[1]);
		Assert.Contains("error: mnuMain/btnFilter is under the open dialog", debug[1]);
		Assert.Contains("windows: mnuOptions\n", debug[2]);
		// Within the cooldown the window opens at once; after it the interstitial shows again.
		Assert.Contains("windows: mnuFilter\n", debug[3]);
		Assert.Contains("NativeAdsDebugInterstitial/lblCaption: Debug interstitial", debug[4]);
	}

	[Fact]
	public void Analytics_reports_log_calls_only_when_the_build_has_a_key()
	{
		// The default build reports its tracker, an install event and a click event naming the
		// button and the window it sits in.
		string commands = Start + "click btnRate";
		string keyed = AppRun.Run(commands);
		Assert.Contains("Analytics: tracker UA-00000000-3", keyed);
		Assert.Contains("Analytics: event New install/GooglePlay//0", keyed);
		Assert.Contains("Analytics: event Click/Rate/mnuMain/0", keyed);
		// A Squaggle build has no analytics.
		Assert.DoesNotContain("Analytics:", AppRun.Run(commands, "--target", "Squaggle"));
	}

	static string Dropbox()
	{
		// Folder passed with --dropbox as the account root: one four-byte CSV under /cats with a
		// fixed UTC write time.
		string box = AppRun.NewFolder();
		Directory.CreateDirectory(Path.Combine(box, "cats"));
		string file = Path.Combine(box, "cats", "one.csv");
		File.WriteAllText(file, "a,b\n");
		// The fixed time lets the restore test compute the file's revision without reading it
		// back.
		File.SetLastWriteTimeUtc(file, new DateTime(2024, 1, 2, 3, 4, 5, DateTimeKind.Utc));
		return box;
	}

	[Fact]
	public void Metadata_page_lists_a_folder_and_rejects_a_file_limit_that_is_no_number()
	{
		// Lists /cats, then sets a File Limit that is not a number, then sets Hash String to x and
		// back to empty; only the last gui dump is searched for the emptied field.
		string output = AppRun.Run("set \"Remote File or Folder Name\" /cats\npress \"Get Meta Data\"\ngui\n"
			+ "set \"File Limit\" ten\npress \"Get Meta Data\"\ngui\nset Hash String x\nset Hash String\ngui", "--dropbox", Dropbox(), "--demo", "GetMetaData");
		Assert.Contains("label \"Success: /cats (folder", output);
		Assert.Contains("/cats/one.csv (rev ", output);
		Assert.Contains("label \"Error: File Limit must be a number\"", output);
		// A label with no text empties its field.
		Assert.Contains("textfield \"Hash String\" = \n", output.Substring(output.LastIndexOf("> gui")));
	}

	[Fact]
	public void Restore_page_restores_the_held_revision_and_reports_a_missing_one()
	{
		// The expected revision is the write time's ticks as lowercase hex; revision 1 matches
		// nothing and must be reported as not found.
		string rev = new DateTime(2024, 1, 2, 3, 4, 5, DateTimeKind.Utc).Ticks.ToString("x");
		string output = AppRun.Run("set \"Remote File\" /cats/one.csv\nset Rev 1\npress Restore\ngui\nset Rev " + rev
			+ "\npress Restore\ngui", "--dropbox", Dropbox(), "--demo", "Restore");
		Assert.Contains("label \"Failure: Revision not found: 1\"", output);
		// 4 bytes is the length of "a,b\n".
		Assert.Contains("label \"Success: /cats/one.csv (rev " + rev + ", 4 bytes", output);
	}
}

/// <summary>
/// The rules the service jobs rest on: feed and catalogue parsing, the more-apps choice and the
/// interstitial queue's order, period and cooldown.
/// </summary>
[Collection("statics")]
public class ServicesRuleTests
{
	[Fact]
	public void Feed_parse_keeps_item_order_and_strips_html_from_descriptions()
	{
		// The description is HTML escaped inside the XML, so after XML decoding, tag stripping and
		// entity decoding "&amp;amp;" ends as one "&", giving "A & B"; the title's spaces are
		// trimmed, and an item with no link or pubDate gets an empty link and a default date.
		List<Feed.Entry> items = Feed.Parse("<rss><channel><item><title> One </title><link>http://127.0.0.1/1</link>"
			+ "<description>&lt;p&gt;A &amp;amp; &lt;b&gt;B&lt;/b&gt;&lt;/p&gt;</description><pubDate>Tue, 02 Jan 2024 10:00:00 GMT</pubDate></item>"
			+ "<item><title>Two</title></item></channel></rss>");
		Assert.Equal(new[] { "One", "Two" }, items.Select(i => i.title));
		Assert.Equal("A & B", items[0].description);
		Assert.Equal(new DateTime(2024, 1, 2), items[0].pubDate.ToUniversalTime().Date);
		Assert.Equal(string.Empty, items[1].link);
		Assert.Equal(default(DateTime), items[1].pubDate);
	}

	static MoreApps Catalogue(int featured, int others)
	{
		// Every catalogue starts with this app's id and a featured id that begins with it, which
		// the selection must both leave out, followed by the requested featured and other apps.
		StringBuilder sb = new StringBuilder("<moreapps><app id=\"org.example.program\"/><app id=\"org.example.program.free\" featured=\"true\"/>");
		for (int i = 0; i < featured; i++) sb.Append("<app id=\"org.example.f" + i + "\" featured=\"true\"/>");
		for (int i = 0; i < others; i++) sb.Append("<app id=\"org.example.o" + i + "\"/>");
		return new MoreApps(sb.Append("</moreapps>").ToString(), false);
	}

	[Fact]
	public void More_apps_selection_leaves_out_this_app_and_keeps_every_featured_one()
	{
		NativeAPI.moreApps = Catalogue(3, 5);
		// Catalogue(3, 5) asked for 4 must return all 3 featured apps plus 1 other, with no id
		// twice.
		List<MoreApps_App> apps = NativeAPI.GetMoreAppsSelection(4);
		Assert.Equal(4, apps.Count);
		Assert.DoesNotContain(apps, a => a.id.StartsWith("org.example.program"));
		Assert.Equal(3, apps.Count(a => a.featured));
		Assert.Equal(4, apps.Select(a => a.id).Distinct().Count());
		// Fewer apps than asked for: all the others.
		NativeAPI.moreApps = Catalogue(1, 1);
		Assert.Equal(2, NativeAPI.GetMoreAppsSelection(4).Count);
		// More featured apps than asked for: all of them.
		NativeAPI.moreApps = Catalogue(5, 2);
		Assert.Equal(5, NativeAPI.GetMoreAppsSelection(4).Count);
	}

	/// <summary>
	/// Interstitial with scripted behaviour: _Cache reports a load when fills is set and a failed
	/// load otherwise, and _Show counts the show and dismisses at once, so the queue hears back
	/// within the same call.
	/// </summary>
	class TestAd : NativeAdInterstitial
	{
		public int shows;
		public bool fills;

		public TestAd(NativeAdProvider provider, bool cached)
		{
			this.provider = provider;
			isEnabled = true;
			isCached = cached;
		}

		public override void _Cache()
		{
			if (fills) OnAdLoaded();
			else OnAdFailedToLoad("none");
		}

		public override void _Show()
		{
			shows++;
			OnAdDismissed();
		}
	}

	[Fact]
	public void Interstitial_queue_shows_the_first_enabled_cached_ad_in_provider_order()
	{
		NativeAdInterstitialQueue queue = new NativeAdInterstitialQueue();
		TestAd millennial = (TestAd)queue.Add(new TestAd(NativeAdProvider.Millennial, true));
		TestAd vungle = (TestAd)queue.Add(new TestAd(NativeAdProvider.Vungle, true));
		// Sort reorders the ads by the given provider list, moving the ad added second to the
		// front.
		queue.Sort(new List<NativeAdProvider> { NativeAdProvider.Vungle, NativeAdProvider.Millennial });
		Assert.Equal(new NativeAdInterstitial[] { vungle, millennial }, queue.ads);
		bool? shown = null;
		// The callback receives whether an ad was shown.
		queue.Show(r => shown = r);
		Assert.True(shown);
		Assert.Equal((1, 0), (vungle.shows, millennial.shows));
		// Vungle is no longer cached: it is asked for a new ad and Millennial shows.
		queue.Show(r => shown = r);
		Assert.Equal((1, 1), (vungle.shows, millennial.shows));
		// The front ad has fills false, so the new ad it was asked for failed to load; its retries
		// then reads 1.
		Assert.Equal(1, vungle.retries);
		// Disabled or empty: nothing shows and the caller still hears back.
		vungle.isEnabled = false;
		queue.Show(r => shown = r);
		Assert.False(shown);
		Assert.Equal(1, millennial.shows);
	}

	[Fact]
	public void Interstitial_queue_shows_every_period_th_call_and_after_the_cooldown()
	{
		NativeAdInterstitialQueue queue = new NativeAdInterstitialQueue();
		// The ad starts uncached and fills when asked; period is 4 and periodCount starts high so
		// the first call is already due.
		TestAd ad = (TestAd)queue.Add(new TestAd(NativeAdProvider.Millennial, false) { fills = true });
		NativeAdInterstitialQueue.period = 4;
		NativeAdInterstitialQueue.periodCount = 999;
		List<bool> results = new List<bool>();
		// The first try finds nothing cached (and caches), so the very next call tries again.
		for (int i = 0; i < 6; i++)
		{
			queue.ShowPeriodic(results.Add);
			// Marking the ad cached after every call leaves only the period to decide whether the
			// next call shows: after the show on call 2, calls 3 to 5 are skipped and call 6, the
			// fourth since, shows again.
			ad.isCached = true;
		}
		Assert.Equal(new[] { false, true, false, false, false, true }, results);
		Assert.Equal(2, ad.shows);

		// The test expects a show with cooldownTime 0, none with the last show 10 s ago inside the
		// 90 s cooldown, and a show at 100 s ago, after which cooldownTime is set to the current
		// time.
		NativeAdInterstitialQueue.cooldown = 90f;
		NativeAdInterstitialQueue.cooldownTime = 0f;
		ad.isCached = true;
		queue.ShowOnCooldown(results.Add);
		Assert.Equal(3, ad.shows);
		ad.isCached = true;
		NativeAdInterstitialQueue.cooldownTime = UnityEngine.Time.time - 10f;
		queue.ShowOnCooldown(results.Add);
		Assert.Equal(3, ad.shows);
		NativeAdInterstitialQueue.cooldownTime = UnityEngine.Time.time - 100f;
		queue.ShowOnCooldown(results.Add);
		Assert.Equal(4, ad.shows);
		Assert.Equal(UnityEngine.Time.time, NativeAdInterstitialQueue.cooldownTime);
		// Results of the three cooldown calls: shown, skipped, shown.
		Assert.Equal(new[] { true, false, true }, results.Skip(6));
	}
}
