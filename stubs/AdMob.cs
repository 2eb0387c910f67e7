// Stand-in for the AdMob plug-in: no network; it only keeps whether a banner is shown.
public enum AdMobBanner { BANNER }

public enum AdMobLocation { TOP_CENTER }

public static class AdMob
{
	public static bool bannerShown;

	public static void createBanner(string phoneAdUnitId, string tabletAdUnitId, AdMobBanner type, AdMobLocation location) { bannerShown = true; }
	public static void destroyBanner() { bannerShown = false; }
}
