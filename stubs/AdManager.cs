// Stand-in for the ad service, not the service: it shows no ads and only keeps what it was told.
public static class AdManager {
	public static bool preloadingAds = true;
	public static bool bannerAdsShown = true;

	public static void StopPreloadingAds() { preloadingAds = false; }
	public static void HideBannerAds() { bannerAdsShown = false; }
}
