using UnityEngine;
using Xunit;

// Job 15: the AdMob buttons (ShowAdMobBanner, ShowAdMobInterstitial) and the banner flag (BannerController).
public class AdMobTests : StandInTest
{
	public AdMobTests()
	{
		// A fresh start of the player: the banners registered by scene name are none yet.
		ShowAdMobBanner.registerdBanners.Clear();
	}

	// A scene holding the AdMob buttons' component (two of them, as two buttons would).
	static ShowAdMobBanner[] Scene(string name)
	{
		StandIn.RegisterScene(name, () =>
		{
			new GameObject("BannerButton").AddComponent<ShowAdMobBanner>();
			new GameObject("SwitchButton").AddComponent<ShowAdMobBanner>();
			new GameObject("InterstitialButton").AddComponent<ShowAdMobInterstitial>();
		});
		Application.LoadLevel(name);
		StandIn.Frame();
		return Object.FindObjectsOfType<ShowAdMobBanner>();
	}

	[Fact]
	public void OneBannerPerSceneShownHiddenAndSwitchedByTheButtons()
	{
		ShowAdMobBanner[] buttons = Scene("Menu");
		buttons[0].showBanner();
		GoogleMobileAdBanner banner = Assert.Single(GoogleMobileAd.Banners);
		Assert.False(banner.IsOnScreen);
		StandIn.Frame();
		Assert.True(banner.IsOnScreen);

		buttons[1].hideBanner();
		Assert.False(banner.IsOnScreen);
		buttons[1].switchOnOff();
		Assert.True(banner.IsOnScreen);
		buttons[0].switchOnOff();
		Assert.False(banner.IsOnScreen);
		Assert.Single(GoogleMobileAd.Banners);

		Scene("Game")[0].switchOnOff();
		Assert.Equal(2, GoogleMobileAd.Banners.Count);

		Object.FindObjectOfType<ShowAdMobInterstitial>().showInterstitial();
		Assert.Equal(1, GoogleMobileAd.InterstitialsStarted);
	}

	[Fact]
	public void ACachedBannerStaysHiddenUntilShownAndOneHiddenWhileLoadingNeverAppears()
	{
		ShowAdMobBanner[] buttons = Scene("Menu");
		buttons[0].cacheBanner();
		buttons[1].cacheBanner();
		StandIn.Frame();
		GoogleMobileAdBanner cached = Assert.Single(GoogleMobileAd.Banners);
		Assert.True(cached.IsLoaded);
		Assert.False(cached.IsOnScreen);
		buttons[0].showBanner();
		Assert.True(cached.IsOnScreen);

		buttons = Scene("Game");
		buttons[0].showBanner();
		buttons[1].hideBanner();
		StandIn.RunFrames(2);
		Assert.False(GoogleMobileAd.Banners[1].IsOnScreen);
	}

	// The flag's first run stores 0 and hides the Banner object; every later run stores 1 and shows it.
	[Fact]
	public void BannerFlagIsZeroOnTheFirstRunAndOneLater()
	{
		KeepPrefsInFile();
		GameObject banner = null;
		for (int run = 0; run < 2; run++)
		{
			StandIn.RegisterScene("Menu", () =>
			{
				banner = new GameObject("Banner");
				new GameObject("Flag").AddComponent<BannerController>();
			});
			StandIn.LoadScene("Menu");
			StandIn.RunFrames(2);
			Assert.Equal(run, PlayerPrefs.GetInt("Banner"));
			Assert.Equal(run == 1, banner.activeSelf);
			PlayerPrefs.Save();
			Restart();
		}
	}
}
