// Stand-in for the AdMob plug-in's GoogleMobileAd: banners load on the next frame; interstitials are
// only logged and counted.
using System.Collections.Generic;
using UnityEngine;

public static class GoogleMobileAd
{
	static int lastId;

	// Host side: every banner created, and the number of interstitials started.
	public static readonly List<GoogleMobileAdBanner> Banners = new List<GoogleMobileAdBanner>();
	public static int InterstitialsStarted;

	static GoogleMobileAd()
	{
		StandIn.ResettingLibraries += () =>
		{
			lastId = 0;
			Banners.Clear();
			InterstitialsStarted = 0;
		};
	}

	public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		var banner = new GoogleMobileAdBanner(++lastId, anchor, size);
		Banners.Add(banner);
		return banner;
	}

	public static void StartInterstitialAd()
	{
		InterstitialsStarted++;
		Debug.Log("GoogleMobileAd: interstitial started");
	}
}
