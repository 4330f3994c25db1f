// Stand-in for the MoPub ads SDK: the calls the game makes; MoPubManager plays the ad network and answers through its events.
using System;

public class MoPubAndroid : MoPubBase
{
	/// <summary>When true every ad request fails on a later frame instead of loading. Env DOMINOES_ADS_FAIL=1 sets it.</summary>
	public static bool FailLoads = Environment.GetEnvironmentVariable("DOMINOES_ADS_FAIL") == "1";

	/// <summary>Seconds an ad takes to load (0: the next frame). Env DOMINOES_ADS_LOAD_SECONDS sets it.</summary>
	public static float LoadSeconds = float.TryParse(Environment.GetEnvironmentVariable("DOMINOES_ADS_LOAD_SECONDS"),
		System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float s) ? s : 0f;

	/// <summary>Height in dp a loaded banner reports (a standard 320x50 banner).</summary>
	public static float BannerHeightDp = 50f;

	/// <summary>The reward a fully watched rewarded video grants.</summary>
	public static string RewardLabel = "reward";
	public static float RewardAmount = 1f;

	/// <summary>Last consent given through PartnerApi; null while none was given.</summary>
	public static bool? ConsentGranted { get; internal set; }

	private MoPubAndroid() { }

	public static class PartnerApi
	{
		public static void GrantConsent() => MoPubManager.SetConsent(true);
		public static void RevokeConsent() => MoPubManager.SetConsent(false);
	}

	public static void InitializeSdk(string adUnitId) => MoPubManager.InitializeSdk(adUnitId);

	public static void LoadBannerPluginsForAdUnits(string[] adUnitIds) => MoPubManager.LoadAdUnits(MoPubManager.Format.Banner, adUnitIds);
	public static void LoadInterstitialPluginsForAdUnits(string[] adUnitIds) => MoPubManager.LoadAdUnits(MoPubManager.Format.Interstitial, adUnitIds);
	public static void LoadRewardedVideoPluginsForAdUnits(string[] adUnitIds) => MoPubManager.LoadAdUnits(MoPubManager.Format.Rewarded, adUnitIds);

	public static void CreateBanner(string adUnitId, AdPosition position) => MoPubManager.CreateBanner(adUnitId, position);
	public static void ShowBanner(string adUnitId, bool shouldShow) => MoPubManager.ShowBanner(adUnitId, shouldShow);
	public static void DestroyBanner(string adUnitId) => MoPubManager.DestroyBanner(adUnitId);
	public static bool IsBannerShown(string adUnitId) => MoPubManager.IsBannerShown(adUnitId);

	public static void RequestInterstitialAd(string adUnitId) => MoPubManager.Request(MoPubManager.Format.Interstitial, adUnitId);
	public static void ShowInterstitialAd(string adUnitId) => MoPubManager.ShowInterstitial(adUnitId);

	public static void RequestRewardedVideo(string adUnitId) => MoPubManager.Request(MoPubManager.Format.Rewarded, adUnitId);
	public static void ShowRewardedVideo(string adUnitId) => MoPubManager.ShowRewarded(adUnitId);
	public static bool HasRewardedVideo(string adUnitId) => MoPubManager.IsLoaded(MoPubManager.Format.Rewarded, adUnitId);
}
