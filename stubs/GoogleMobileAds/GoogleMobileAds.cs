// Stand-in for the mobile ads plug-in: ad sizes, requests and a client for banners and
// interstitials that shows nothing and logs what it was asked.
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50);
		public static readonly AdSize SmartBanner = new AdSize(0, 0);
		public int Width, Height;
		public AdSize(int width, int height) { Width = width; Height = height; }
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}
}

namespace GoogleMobileAds
{
	/// <summary>Logs each call; an interstitial counts as loaded once it was asked for.</summary>
	internal class DummyAdsClient : IGoogleMobileAdsBannerClient, IGoogleMobileAdsInterstitialClient
	{
		bool requested;
		void Log(string what) { Debug.Log("[ads] " + what); }
		public void CreateBannerView(string adUnitId, Api.AdSize adSize, Api.AdPosition position) { Log("create banner " + adUnitId + " at " + position); }
		public void LoadAd(Api.AdRequest request) { requested = true; Log("load ad"); }
		public void ShowBannerView() { Log("show banner"); }
		public void HideBannerView() { Log("hide banner"); }
		public void DestroyBannerView() { Log("destroy banner"); }
		public void CreateInterstitialAd(string adUnitId) { Log("create interstitial " + adUnitId); }
		public bool IsLoaded() { return requested; }
		public void ShowInterstitial() { requested = false; Log("show interstitial"); }
		public void DestroyInterstitial() { Log("destroy interstitial"); }
	}
}
