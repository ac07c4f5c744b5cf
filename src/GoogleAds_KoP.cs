using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

/// <summary>
/// The game's ads: a banner at the bottom and a full-screen ad between levels.
/// </summary>
public class GoogleAds_KoP : MonoSingleton<GoogleAds_KoP> {
	public string bannerUnitId = "banner";
	public string interstitialUnitId = "interstitial";

	IGoogleMobileAdsBannerClient banner;
	IGoogleMobileAdsInterstitialClient interstitial;

	public void RequestMyBanner() {
		banner = new DummyAdsClient();
		banner.CreateBannerView(bannerUnitId, AdSize.Banner, AdPosition.Bottom);
		banner.LoadAd(new AdRequest.Builder().Build());
	}

	public void ShowBanner() {
		if (banner == null) {
			RequestMyBanner();
		}
		banner.ShowBannerView();
	}

	public void HideBanner() {
		if (banner != null) {
			banner.HideBannerView();
		}
	}

	public void DestroyBanner() {
		if (banner != null) {
			banner.DestroyBannerView();
			banner = null;
		}
	}

	public void ShowFullScreen() {
		if (interstitial == null) {
			interstitial = new DummyAdsClient();
			interstitial.CreateInterstitialAd(interstitialUnitId);
			interstitial.LoadAd(new AdRequest.Builder().Build());
		}
		if (interstitial.IsLoaded()) {
			interstitial.ShowInterstitial();
			// Asks for the next one at once, so it is ready by the next level.
			interstitial.LoadAd(new AdRequest.Builder().Build());
		}
	}
}
