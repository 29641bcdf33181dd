// Stand-in for the Google Mobile Ads plugin: no ad is shown; it keeps what would be on screen.
using UnityEngine;

public enum GADBannerSize { BANNER }

public class GoogleMobileAdBanner
{
	public bool visible;
	public int refreshed;

	public void Show()
	{
		visible = true;
	}
	public void Hide()
	{
		visible = false;
	}
	public void Refresh()
	{
		refreshed++;
	}
}

public static class GoogleMobileAd
{
	public static bool IsInited;
	public static bool interstitialLoaded;
	public static int interstitialsShown;
	// The last banner created.
	public static GoogleMobileAdBanner banner;

	public static void Init()
	{
		IsInited = true;
	}
	public static void LoadInterstitialAd()
	{
		interstitialLoaded = true;
	}
	// Shows a loaded interstitial, if there is one.
	public static void ShowInterstitialAd()
	{
		if(interstitialLoaded)
			interstitialsShown++;
		interstitialLoaded = false;
	}
	public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		return banner = new GoogleMobileAdBanner();
	}
}
