/*
 * Keeps interstitial ads from several providers in priority order and shows the first enabled one
 * that accepts a show request. ShowPeriodic and ShowOnCooldown throttle Show through static
 * counters shared by every queue, and a successful show resets both. Cache asks enabled, uncached
 * ads to load and holds the callback until OnResponseReceived sees a response from every enabled
 * ad. Sort reorders the ads to follow a provider list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NativeAdInterstitialQueue {

	public Action onAllAdsResponded;

	public List<NativeAdInterstitial> ads = new List<NativeAdInterstitial>();

	private Action onCached;

	/// <summary>
	/// ShowPeriodic shows on every period-th call; periodCount starts at 999, so the first call
	/// shows at once.
	/// </summary>
	public static int period = 4;
	public static int periodCount = 999;
	/// <summary>
	/// Seconds that must pass after a successful show before ShowOnCooldown shows again; a
	/// cooldownTime of 0 means nothing has been shown yet.
	/// </summary>
	public static float cooldown = 90f;
	public static float cooldownTime;

	public void ShowPeriodic(Action<bool> onComplete) {
		periodCount++;
		NativeAPI.LogDebug("NativeAdInterstitialQueue.ShowPeriodic: " + periodCount);
		// With period 4 and the count reset to 0, calls one to three report false and call four
		// shows; a failed show leaves the count high, so the next call tries again.
		if (periodCount >= period) {
			NativeAPI.LogDebug("NativeAdInterstitialQueue.ShowPeriodic: showing now");
			Show(delegate(bool result) {
				if (result) {
					cooldownTime = Time.time;
					periodCount = 0;
				}
				if (onComplete != null) {
					onComplete(result);
				}
			});
		} else {
			if (onComplete != null) {
				onComplete(false);
			}
		}
	}

	public void ShowOnCooldown(Action<bool> onComplete) {
		NativeAPI.LogDebug("NativeAdInterstitialQueue.ShowInterstitialAtInterval: " + (Time.time - cooldownTime));
		// After a show at 100s, a call at 150s reports false and one at 191s shows.
		if ((Time.time - cooldownTime > cooldown) || (cooldownTime == 0)) {
			NativeAPI.LogDebug("NativeAdInterstitialQueue.ShowInterstitialAtInterval: showing now");
			Show(delegate(bool result) {
				NativeAPI.LogDebug("NativeAdInterstitialQueue.ShowInterstitialAtInterval: shown");
				if (result) {
					cooldownTime = Time.time;
					periodCount = 0;
				}
				if (onComplete != null) {
					onComplete(result);
				}
			});
		}
		else {
			if (onComplete != null) {
				onComplete(false);
			}
		}
	}

	/// <summary>
	/// Tries enabled ads in list order and stops at the first whose Show returns true;
	/// onComplete(false) is called only if none does.
	/// </summary>
	public void Show(Action<bool> onComplete) {
		NativeAPI.LogDebug("NativeAdInterstitialQueue.Show");
		foreach (NativeAdInterstitial ad in ads) {
			if (ad.isEnabled) {
				if (ad.Show(onComplete)) {
					return;
				}
			}
		}
		NativeAPI.LogDebug("NativeAdInterstitialQueue.Show: no ads active");
		if (onComplete != null) {
			onComplete(false);
		}
	}

	/// <summary>
	/// True when any enabled ad is cached.
	/// </summary>
	public bool isCached {
		get {
			foreach (NativeAdInterstitial ad in ads) {
				if (ad.isEnabled) {
					if (ad.isCached) {
						return true;
					}
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Replaces any pending callback and starts caching on enabled ads not yet cached; if none
	/// needed it, the callback fires at once and is cleared.
	/// </summary>
	public virtual void Cache(Action onCached = null) {
		this.onCached = onCached;
		int count = 0;
		foreach (NativeAdInterstitial ad in ads) {
			if (ad.isEnabled) {
				if (!ad.isCached) {
					ad.Cache();
					count++;
				}
			}
		}
		if (count == 0) {
			if (onCached != null) {
				onCached();
			}
			this.onCached = null;
		}
	}

	/// <summary>
	/// Disabled ads and enabled ads with at least one response both count as done; when every ad is
	/// done, onCached fires and is cleared so it runs only once.
	/// </summary>
	public virtual void OnResponseReceived() {
		if (onCached != null) {
			int count = 0;
			foreach (NativeAdInterstitial ad in ads) {
				if ((ad.isEnabled && ad.responses>0) || (!ad.isEnabled)) {
					count++;
				}
			}
			NativeAPI.LogDebug("NativeAdInterstitialQueue.OnResponseReceived: onCached is not null: " + count + " of " + ads.Count);
			if (count == ads.Count) {
				NativeAPI.LogDebug("NativeAdInterstitialQueue.OnResponseReceived: calling onCached");
				onCached();
				onCached = null;
			}
		}
		else {
			NativeAPI.LogDebug("NativeAdInterstitialQueue.OnResponseReceived: onCached is null");
		}
	}

	/// <summary>
	/// Links the ad back to this queue before adding it.
	/// </summary>
	public NativeAdInterstitial Add(NativeAdInterstitial ad) {
		ad.queue = this;
		ads.Add(ad);

		return ad;
	}

	/// <summary>
	/// Every ad first gets maxPriority, then the first ad matching each provider gets 0, 1, 2 in
	/// provider order, so unlisted ads go last. LINQ orderby is stable, so equal priorities keep
	/// their insertion order.
	/// </summary>
	public void Sort(List<NativeAdProvider> providers) {
		foreach (NativeAdInterstitial ad in ads) {
			if (ad.provider == NativeAdProvider.Undefined) {
				Debug.LogError("NativeAdInterstitialQueue.Sort: provider required for interstitial " + ad);
			}
			ad.priority = NativeAds.maxPriority;
		}

		int count = 0;
		List<string> order = new List<string>();

		foreach (NativeAdProvider provider in providers) {
			NativeAdInterstitial ad = ads.Find(delegate(NativeAdInterstitial a) {
				return a.provider == provider;
			});

			if (ad != null) {
				order.Add(provider + " (" + ad.isEnabled + ")");
				ad.priority = count++;
			}
		}

		//	sort based on priority
		NativeAPI.LogDebug("NativeAdInterstitialQueue.Sort: order = " + string.Join(", ", order.ToArray()));
		ads = (from c in ads orderby c.priority select c).ToList();
	}

	public void OnAdDisplayed(NativeAdInterstitial ad) {
		Debug.Log("NativeAdInterstitial.OnAdDisplayed: using " + ad.provider);
		NativeAds.OnInterstitialDisplayed();
	}

	public void OnAdDismissed() {
		NativeAds.OnInterstitialDismissed();
	}
}
