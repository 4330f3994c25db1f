// Stand-in for the MoPub ads SDK: the events it reports through, and a plain ad network that answers on later frames.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class MoPubManager
{
	public static event Action<string> OnSdkInitializedEvent;

	public static event Action<string, string> OnAdFailedEvent;
	public static event Action<string, float> OnAdLoadedEvent;
	/// <summary>
	/// The expand, collapse, click, expiry and leaving-application events are declared but never
	/// raised here, while the real SDK raises them on user taps and on ad expiry.
	/// </summary>
	public static event Action<string> OnAdExpandedEvent;
	public static event Action<string> OnAdCollapsedEvent;
	public static event Action<string> OnAdClickedEvent;

	public static event Action<string> OnInterstitialShownEvent;
	public static event Action<string, string> OnInterstitialFailedEvent;
	public static event Action<string> OnInterstitialExpiredEvent;
	public static event Action<string> OnInterstitialLoadedEvent;
	public static event Action<string> OnInterstitialClickedEvent;
	public static event Action<string> OnInterstitialDismissedEvent;

	public static event Action<string> OnRewardedVideoShownEvent;
	public static event Action<string> OnRewardedVideoClosedEvent;
	public static event Action<string, string> OnRewardedVideoFailedEvent;
	public static event Action<string> OnRewardedVideoExpiredEvent;
	public static event Action<string, string> OnRewardedVideoFailedToPlayEvent;
	public static event Action<string> OnRewardedVideoLoadedEvent;
	public static event Action<string> OnRewardedVideoClickedEvent;
	public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;
	public static event Action<string> OnRewardedVideoLeavingApplicationEvent;

	internal enum Format { Banner, Interstitial, Rewarded }

	private sealed class Banner
	{
		public bool Loaded;
		public bool Shown;
	}

	internal static bool SdkInitialized;
	private static readonly Dictionary<Format, HashSet<string>> adUnits = new Dictionary<Format, HashSet<string>>();
	private static readonly Dictionary<Format, HashSet<string>> loadedAds = new Dictionary<Format, HashSet<string>>();
	private static readonly Dictionary<string, Banner> banners = new Dictionary<string, Banner>();
	private static MoPubRunner runner;

	private static void Print(string message) => Console.WriteLine("[MoPub] " + message);

	private static HashSet<string> Set(Dictionary<Format, HashSet<string>> sets, Format format)
	{
		if (!sets.TryGetValue(format, out HashSet<string> set))
			sets[format] = set = new HashSet<string>();
		return set;
	}

	/// <summary>Runs the action on a later frame (after LoadSeconds more when asked), on a hidden object.</summary>
	private static void Later(Action action, bool load = false)
	{
		if (runner == null)
		{
			var go = new GameObject("MoPub");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<MoPubRunner>();
		}
		runner.StartCoroutine(Wait(action, load ? MoPubAndroid.LoadSeconds : 0f));
	}

	private static IEnumerator Wait(Action action, float seconds)
	{
		yield return null;
		if (seconds > 0f)
			yield return new WaitForSeconds(seconds);
		action();
	}

	/// <summary>Why a request for this ad unit cannot fill, or null when it loads.</summary>
	private static string RequestError(Format format, string adUnitId)
	{
		if (!SdkInitialized) return "SDK not initialized";
		if (!Set(adUnits, format).Contains(adUnitId)) return $"ad unit not loaded for {format}";
		// Every request fails or succeeds together through FailLoads, while real requests succeed
		// or fail by network and fill.
		if (MoPubAndroid.FailLoads) return "no fill";
		return null;
	}

	internal static void InitializeSdk(string adUnitId)
	{
		Print($"initializing SDK with ad unit {adUnitId}");
		Later(() =>
		{
			SdkInitialized = true;
			Print("SDK initialized");
			OnSdkInitializedEvent?.Invoke(adUnitId);
		});
	}

	internal static void SetConsent(bool granted)
	{
		MoPubAndroid.ConsentGranted = granted;
		Print(granted ? "consent granted" : "consent revoked");
	}

	internal static void LoadAdUnits(Format format, string[] adUnitIds)
	{
		Set(adUnits, format).UnionWith(adUnitIds ?? Array.Empty<string>());
		Print($"{format} ad units: {string.Join(", ", adUnitIds ?? Array.Empty<string>())}");
	}

	internal static bool IsLoaded(Format format, string adUnitId) => Set(loadedAds, format).Contains(adUnitId);

	internal static void Request(Format format, string adUnitId)
	{
		string error = RequestError(format, adUnitId);
		Print($"requesting {format} {adUnitId}");
		Later(() =>
		{
			if (error != null)
			{
				Print($"{format} {adUnitId} failed: {error}");
				if (format == Format.Interstitial) OnInterstitialFailedEvent?.Invoke(adUnitId, error);
				else OnRewardedVideoFailedEvent?.Invoke(adUnitId, error);
				return;
			}
			Set(loadedAds, format).Add(adUnitId);
			Print($"{format} {adUnitId} loaded");
			if (format == Format.Interstitial) OnInterstitialLoadedEvent?.Invoke(adUnitId);
			else OnRewardedVideoLoadedEvent?.Invoke(adUnitId);
		}, true);
	}

	/// <summary>A loaded interstitial is shown on the next frame and dismissed on the one after; it is used up.</summary>
	internal static void ShowInterstitial(string adUnitId)
	{
		if (!Set(loadedAds, Format.Interstitial).Remove(adUnitId))
		{
			Print($"interstitial {adUnitId} not loaded, nothing shown");
			return;
		}
		Print($"showing interstitial {adUnitId}");
		// The dismissal comes one frame after the showing, with no user input, while on the real
		// SDK it waits until the user closes the ad.
		Later(() =>
		{
			OnInterstitialShownEvent?.Invoke(adUnitId);
			Later(() =>
			{
				Print($"interstitial {adUnitId} dismissed");
				OnInterstitialDismissedEvent?.Invoke(adUnitId);
			});
		});
	}

	/// <summary>A loaded video is shown, watched to the end (granting its reward) and closed on later frames.</summary>
	internal static void ShowRewarded(string adUnitId)
	{
		if (!Set(loadedAds, Format.Rewarded).Remove(adUnitId))
		{
			Print($"rewarded video {adUnitId} not loaded");
			Later(() => OnRewardedVideoFailedToPlayEvent?.Invoke(adUnitId, "no video loaded"));
			return;
		}
		Print($"showing rewarded video {adUnitId}");
		Later(() =>
		{
			OnRewardedVideoShownEvent?.Invoke(adUnitId);
			// The reward is always granted here, while the real SDK grants it only when the user
			// watches the video through.
			Later(() =>
			{
				Print($"rewarded video {adUnitId} watched: {MoPubAndroid.RewardAmount} {MoPubAndroid.RewardLabel}, closed");
				OnRewardedVideoReceivedRewardEvent?.Invoke(adUnitId, MoPubAndroid.RewardLabel, MoPubAndroid.RewardAmount);
				OnRewardedVideoClosedEvent?.Invoke(adUnitId);
			});
		});
	}

	/// <summary>Creating a banner loads it: on a later frame it reports its height, or fails. A new create replaces the old banner.</summary>
	internal static void CreateBanner(string adUnitId, MoPubBase.AdPosition position)
	{
		string error = RequestError(Format.Banner, adUnitId);
		var banner = new Banner();
		banners[adUnitId] = banner;
		Print($"creating banner {adUnitId} at {position}");
		Later(() =>
		{
			// Destroyed or replaced meanwhile: that load no longer reports.
			if (!banners.TryGetValue(adUnitId, out Banner current) || current != banner) return;
			if (error != null)
			{
				Print($"banner {adUnitId} failed: {error}");
				OnAdFailedEvent?.Invoke(adUnitId, error);
				return;
			}
			banner.Loaded = true;
			Print($"banner {adUnitId} loaded, height {MoPubAndroid.BannerHeightDp} dp" + (banner.Shown ? ", shown" : ""));
			// Reports the fixed BannerHeightDp, while the real SDK reports the height of the
			// banner it loaded.
			OnAdLoadedEvent?.Invoke(adUnitId, MoPubAndroid.BannerHeightDp);
		}, true);
	}

	internal static void ShowBanner(string adUnitId, bool shouldShow)
	{
		if (!banners.TryGetValue(adUnitId, out Banner banner))
		{
			Print($"no banner {adUnitId} to {(shouldShow ? "show" : "hide")}");
			return;
		}
		banner.Shown = shouldShow;
		Print($"banner {adUnitId} {(shouldShow ? "shown" : "hidden")}");
	}

	internal static void DestroyBanner(string adUnitId)
	{
		if (banners.Remove(adUnitId))
			Print($"banner {adUnitId} destroyed");
	}

	internal static bool IsBannerShown(string adUnitId) =>
		banners.TryGetValue(adUnitId, out Banner banner) && banner.Loaded && banner.Shown;
}

/// <summary>Hidden object that carries the stand-in network's later-frame work.</summary>
internal sealed class MoPubRunner : MonoBehaviour { }
