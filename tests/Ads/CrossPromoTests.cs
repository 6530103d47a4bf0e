using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 14: cross-promotion (AdCampaignController, AdCampaignHandler, OpenCampaignURL, the ZendeRo
// interstitial, AddFetcher).
public class CrossPromoTests : AdTest
{
	/// <summary>
	/// The three promoted package ids; the pick test expects campaign "11" to weight them 5, 3 and
	/// 2 out of a roll of 0..9.
	/// </summary>
	const string Racer = "com.example.promo.racer", Puzzle = "com.example.promo.puzzle", Colouring = "com.example.promo.colouring";
	/// <summary>
	/// Opened store URLs are this prefix plus a package id, so Substring(Store.Length) recovers the
	/// id.
	/// </summary>
	const string Store = "market://details?id=";
	/// <summary>
	/// A campaign whose only banner is expected to fail to show, used where a banner must load
	/// without an image.
	/// </summary>
	const string Broken = "{\"name\":\"B\",\"banners\":[{\"platform\":\"android\",\"url\":\"com.example.promo.gone\",\"image\":\"http://ads.example/images/gone.png\",\"rate\":1}]}";

	// The menu: the ad object and a campaign banner (AdCampaignHandler, its image clickable through OpenCampaignURL).
	static AdCampaignHandler Menu(string campaignId = "11")
	{
		// Assigned inside the build callback, which runs during LoadScene, so it is set by the
		// time Open returns.
		AdCampaignHandler h = null;
		Open("Menu", () =>
		{
			// The campaign id picks which api/v1/campaign/<id> file the controller asks for.
			MobileAd("1", campaignId);
			h = Add<AdCampaignHandler>("Promo");
			h.image = Add<SpriteRenderer>("Image", h.transform);
			h.image.gameObject.AddComponent<BoxCollider2D>();
			h.image.gameObject.AddComponent<OpenCampaignURL>();
		});
		return h;
	}

	[Fact]
	public void SecondLaunchShowsABannerOfAnAppNotInstalledAndItsClickOpensTheStore()
	{
		// Stored before the scene loads, so the controller's own count makes this start the second
		// launch.
		PlayerPrefs.SetInt("AppLaunchedTimes", 1);
		// With Racer installed, the shown banner must be one of the other two.
		StandIn.InstalledPackages.Add(Racer);
		AdCampaignHandler h = Menu();
		// The served image is 8 pixels wide, so this width proves the downloaded image, not an
		// empty sprite, is shown.
		Assert.Equal(8, h.image.sprite.texture.width);
		GoogleAnalytics.Hit show = Assert.Single(GoogleAnalytics.SentHits);
		Assert.Equal(new[] { "campaign_banner", "show" }, new[] { show.category, show.action });
		Assert.Contains(show.label, new[] { Puzzle, Colouring });

		// SendMessage calls OnMouseDown on each component of the image object, which reaches
		// OpenCampaignURL.
		h.image.gameObject.SendMessage("OnMouseDown");
		// The store opens for the very package the show hit reported.
		Assert.Equal(new[] { Store + show.label }, StandIn.OpenedUrls);
		Assert.Equal("click", GoogleAnalytics.SentHits.Last().action);
		NoExceptions();
	}

	[Fact]
	public void BannersArePickedByRateAndNeverAnInstalledApp()
	{
		Menu();
		AdCampaignController campaign = AdController.instance.getAdCampaignController();
		// Reseeds, loads a banner, gives the request two frames, opens it and returns the package
		// id from the last URL.
		string Pick(int seed)
		{
			Random.InitState(seed);
			campaign.loadBanner();
			Run(2);
			campaign.openBanner();
			return StandIn.OpenedUrls.Last().Substring(Store.Length);
		}
		var seen = new HashSet<string>();
		for (int seed = 0; seed < 12; seed++)
		{
			// Seeding the same value again makes this first Range(0, 10) the roll the controller
			// is expected to draw; e.g. a roll of 6 is past 5 but under 8, so Puzzle.
			Random.InitState(seed);
			int roll = Random.Range(0, 10);
			string expected = roll < 5 ? Racer : roll < 8 ? Puzzle : Colouring;
			Assert.Equal(expected, Pick(seed));
			seen.Add(expected);
		}
		// Twelve seeds must reach all three banners, so no rate share is left out.
		Assert.Equal(3, seen.Count);

		StandIn.InstalledPackages.Add(Racer);
		// Select passes each index 0..11 as the seed.
		List<string> picks = Enumerable.Range(0, 12).Select(Pick).ToList();
		Assert.DoesNotContain(Racer, picks);
		Assert.Contains(Puzzle, picks);
		Assert.Contains(Colouring, picks);
	}

	static string Banner(string id, int rate)
	{
		// Every banner shares one image URL, so only the package id and the rate differ.
		return "{\"platform\":\"android\",\"url\":\"" + id + "\",\"image\":\"http://ads.example/images/racer.png\",\"rate\":" + rate + "}";
	}

	// One app of the campaign installed, and this game, installed too, listed last with a large share.
	[Fact]
	public void EveryStartShowsTheBannerOfAnAppNotInstalled()
	{
		// Rates 5, 3, 2 and 10 total 20; this game's own id holds half the share, yet being
		// installed it must never be picked.
		AdServer.Serve("api/v1/campaign/13", "{\"name\":\"C\",\"banners\":[" + Banner(Racer, 5) + "," + Banner(Puzzle, 3) + ","
			+ Banner(Colouring, 2) + "," + Banner(Application.bundleIdentifier, 10) + "]}");
		for (int seed = 0; seed < 8; seed++)
		{
			Restart();
			// The installed set and the seed are set after each Restart and before the scene
			// loads, so each round starts alike.
			StandIn.InstalledPackages.UnionWith(new[] { Colouring, Application.bundleIdentifier });
			PlayerPrefs.SetInt("AppLaunchedTimes", 1);
			Random.InitState(seed);
			Assert.True(Menu("13").image.gameObject.activeSelf);
			Assert.Contains(GoogleAnalytics.SentHits.Last().label, new[] { Racer, Puzzle });
			Restart();
			StandIn.InstalledPackages.UnionWith(new[] { Colouring, Application.bundleIdentifier });
			Random.InitState(seed);
			// The same seed through AddFetcher's path must also land on an app not installed.
			Assert.Contains(Fetcher("Early", 1, "13").getLoadedBanner().id, new[] { Racer, Puzzle });
			NoExceptions();
		}
	}

	// No campaign from the server ("{}": no banners), or its banner image missing: the image is hidden.
	[Theory]
	[InlineData("none", null)]
	[InlineData("broken", Broken)]
	public void WithoutABannerImageTheHandlerHidesTheImage(string id, string json)
	{
		// For "none" nothing is served, so the server's default response stands in for a missing
		// campaign.
		if (json != null) AdServer.Serve("api/v1/campaign/" + id, json);
		PlayerPrefs.SetInt("AppLaunchedTimes", 1);
		AdCampaignHandler h = Menu(id);
		// Both the hidden object and the null sprite are checked, so no stale image is left
		// behind.
		Assert.False(h.image.gameObject.activeSelf);
		Assert.Null(h.image.sprite);
	}

	[Fact]
	public void ABannerLoadedAfterAFailedOneShowsTheImageAgain()
	{
		// The broken banner comes first and a Racer banner of rate 1 is added, so a Range(0, 2)
		// roll of 0 is expected to pick the broken one and 1 Racer.
		AdServer.Serve("api/v1/campaign/15", Broken.Replace("]}", "," + Banner(Racer, 1) + "]}"));
		PlayerPrefs.SetInt("AppLaunchedTimes", 1);
		// Finds the smallest seed from 1 up whose first Range(0, 2) equals roll; for roll 0 it
		// tries seeds 1, 2 and so on until the first draw is 0.
		int Seed(int roll) { int s = 0; do Random.InitState(++s); while (Random.Range(0, 2) != roll); return s; }
		Random.InitState(Seed(0));
		AdCampaignHandler h = Menu("15");
		Assert.False(h.image.gameObject.activeSelf);
		Random.InitState(Seed(1));
		// Reloading with the seed that rolls 1 picks Racer, whose image loads within the three
		// frames.
		h.loadAdCampaign();
		Run(3);
		Assert.True(h.image.gameObject.activeSelf);
	}

	// A handler gone with its scene reports no show of a banner loaded later.
	[Fact]
	public void AHandlerGoneWithItsSceneStopsListening()
	{
		PlayerPrefs.SetInt("AppLaunchedTimes", 1);
		// The Menu load may already send a show hit, so hits are counted only after the scene is
		// left.
		Menu();
		Open("Next", () => { });
		int hits = GoogleAnalytics.SentHits.Count;
		// AdController.instance is still reachable after the load, and its banner event must not
		// reach the destroyed handler or throw.
		AdController.instance.getAdCampaignController().loadBanner();
		Run(3);
		Assert.Equal(hits, GoogleAnalytics.SentHits.Count);
		NoExceptions();
	}

	// Opened by number before any banner loaded: the store opens once one arrives, never a zero-rate one.
	[Fact]
	public void ANumberedBannerOpenedBeforeAnyLoadedOpensOnceOneArrives()
	{
		AdServer.Serve("api/v1/campaign/16", "{\"name\":\"E\",\"banners\":[" + Banner(Puzzle, 0) + "," + Banner(Racer, 1) + "]}");
		Menu("16");
		// Index 0 is the zero-rate Puzzle banner, yet the store that opens is Racer's.
		AdController.instance.getAdCampaignController().openBanner(0);
		Run(3);
		Assert.Equal(new[] { Store + Racer }, StandIn.OpenedUrls);
	}

	[Fact]
	public void AClickBeforeAnyBannerLoadedOpensTheStoreOnceOneArrives()
	{
		AdCampaignHandler h = Menu();
		Assert.Null(h.image.sprite);
		h.image.gameObject.SendMessage("OnMouseDown");
		// With no banner loaded the click is held, not dropped, and opens exactly one store page
		// once a banner arrives.
		Assert.Empty(StandIn.OpenedUrls);
		Run(3);
		Assert.StartsWith(Store + "com.example.promo.", Assert.Single(StandIn.OpenedUrls));
	}

	// Closing by the close button or the dim around the banner, or a tap on the banner (which opens the store).
	[Theory]
	[InlineData("close", 0)]
	[InlineData("dim", 0)]
	[InlineData("_interstitial", 1)]
	public void ZendeRoInterstitialCoversTheUiUntilClosed(string tapped, int storeOpened)
	{
		GameObject ui = null;
		ShowZenderoInterstitial show = null;
		Open("Menu", () =>
		{
			ZendeRoController z = RealNetworks(MobileAd());
			// The canvas object stands in for the UI, which the interstitial deactivates while it
			// is up.
			ui = Add<GraphicRaycaster>("Canvas").gameObject;
			show = Add<ShowZenderoInterstitial>("Show");
			show.sneaky = z;
		});
		show.showAd();
		Run(3);
		// The single _interstitial found and the single show hit below show that this request adds
		// no second ad.
		show.showAd();	// a second request while one is up
		Run(3);
		GameObject ad = GameObject.Find("_interstitial");
		Assert.Equal("_adCamera", ad.transform.parent.name);
		Assert.Equal(8, ad.GetComponent<SpriteRenderer>().sprite.texture.width);
		Assert.Equal(new[] { "dim", "frame", "close" }, Enumerable.Range(0, 3).Select(i => ad.transform.GetChild(i).name));
		// GetComponentsInChildren includes the root, so every part of the ad sits on layer 30.
		Assert.All(ad.GetComponentsInChildren<Transform>(), t => Assert.Equal(30, t.gameObject.layer));
		// 8x4 pixels at 100 a unit over a 1x1 frame: half a unit more each way; close at the top-right corner.
		Assert.True(new Vector3(0.58f, 0.54f, 1) == ad.transform.Find("frame").localScale);
		// 8x4 pixels at 100 a unit is 0.08 by 0.04 units, half of which gives the 0.04 and 0.02
		// offset; z is 0.1 lower.
		Assert.True(ad.transform.position + new Vector3(0.04f, 0.02f, -0.1f) == ad.transform.Find("close").position);
		Assert.False(ui.activeSelf);
		GoogleAnalytics.Hit hit = Assert.Single(GoogleAnalytics.SentHits);
		Assert.Equal(new[] { "campaign_interstitial", "show" }, new[] { hit.category, hit.action });

		(tapped == ad.name ? ad : ad.transform.Find(tapped).gameObject).SendMessage("OnMouseDown");
		// One frame lets the close take effect before the UI is checked.
		Run(1);
		Assert.Null(GameObject.Find("_interstitial"));
		Assert.True(ui.activeSelf);
		// Only a tap on the banner itself opens the store.
		Assert.Equal(storeOpened, StandIn.OpenedUrls.Count);
	}

	// A scene with the ad object (cross-promo settings "7"), the money display and the promo banner AddFetcher
	// drives (a sprite with two frame children, its collider off until the image is in), at the given launch.
	static AddFetcher Fetcher(string scene, int launch, string campaignId = "11")
	{
		// Settings "7": Early shows from session 1 with no wait, Later from session 3, and Timed
		// waits 600 seconds before its first show; Elsewhere is not listed.
		AdServer.Serve("api/v1/campaign-settings/7", "{\"game_name\":\"G\",\"screens\":["
			+ "{\"name\":\"Early\",\"campaign_setting_id\":1,\"session_number\":1,\"first_show_seconds\":0,\"show_seconds\":60},"
			+ "{\"name\":\"Later\",\"campaign_setting_id\":1,\"session_number\":3,\"first_show_seconds\":0,\"show_seconds\":60},"
			+ "{\"name\":\"Timed\",\"campaign_setting_id\":1,\"session_number\":1,\"first_show_seconds\":600,\"show_seconds\":60}]}");
		// The launch count is stored one lower because the controller counts this start itself.
		PlayerPrefs.SetInt("AppLaunchedTimes", launch - 1);
		AddFetcher f = null;
		Open(scene, () =>
		{
			// The CrossPromoAds id ties the ad object to settings "7".
			MobileAd("1", campaignId).CrossPromoAds.Add(new CrossPromoAds { id = "7" });
			Add<MoneyManager>("MoneyManager");
			MoneyCounter c = Add<MoneyCounter>("Money");
			c.moneyText = c.gameObject.AddComponent<Text>();
			Add<Canvas>("Canvas", c.transform);
			f = Add<AddFetcher>("Promo");
			f.gameObject.AddComponent<SpriteRenderer>();
			Add<SpriteRenderer>("Frame", f.transform);
			Add<SpriteRenderer>("Glow", f.transform);
			// The collider starts off; the tests expect it on only once the downloaded image is
			// in.
			f.gameObject.AddComponent<BoxCollider2D>().enabled = false;
			f.gameObjectsToDisaleOnAdShow = new List<GameObject>();
			// A 16-wide default tells it apart from the 8-wide downloaded image.
			f.defaultAdTexture = new Texture2D(16, 16);
		}, 30);
		return f;
	}

	[Theory]
	[InlineData("Early", 1, true)]
	[InlineData("Later", 2, false)]
	[InlineData("Later", 3, true)]
	[InlineData("Timed", 1, false)]
	[InlineData("Elsewhere", 5, false)]
	public void ABannerShowsOnlyOnAListedSceneAtItsLaunchWithItsTimerRunOut(string scene, int launch, bool shown)
	{
		AddFetcher f = Fetcher(scene, launch);
		Sprite sprite = f.GetComponent<SpriteRenderer>().sprite;
		Assert.Equal(shown ? 8 : 0, sprite == null ? 0 : sprite.texture.width);
		Assert.Equal(shown, f.GetComponent<BoxCollider2D>().enabled);
		// GameObject.Find misses inactive objects, so a shown banner is expected to remove or hide
		// the money display.
		Assert.Equal(!shown, GameObject.Find("Money") != null);
		// The log was emptied when the test was set up, so only this scene's update_showed posts
		// are counted.
		List<string> posts = AdServer.TakeRequests().Where(r => r.StartsWith("POST /api/v1/update_showed 200 url=com.example.promo.")).ToList();
		Assert.Equal(shown ? 1 : 0, posts.Count);
		Assert.All(posts, p => Assert.EndsWith("&campaign_name=Sample%20Campaign", p));
		NoExceptions();
	}

	[Fact]
	public void WhenTheImageFailsTheDefaultBannerStays()
	{
		AdServer.Serve("api/v1/campaign/12", Broken);
		AddFetcher f = Fetcher("Early", 1, "12");
		// The failed download leaves the 16-wide default on the sprite, with the collider off and
		// the money display kept.
		Assert.Equal(16, f.GetComponent<SpriteRenderer>().sprite.texture.width);
		Assert.False(f.GetComponent<BoxCollider2D>().enabled);
		Assert.NotNull(GameObject.Find("Money"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AClickIsReportedAndLaunchesTheInstalledAppElseOpensTheStore(bool installed)
	{
		// All three installed, so whichever banner is picked is installed.
		if (installed) StandIn.InstalledPackages.UnionWith(new[] { Racer, Puzzle, Colouring });
		AddFetcher f = Fetcher("Early", 1);
		string id = f.getLoadedBanner().gameUrl;
		f.gameObject.SendMessage("OnMouseDown");
		Run(1);
		// An installed app is launched by its id and no URL opens; otherwise only the store page
		// opens.
		Assert.Equal(installed ? new[] { id } : new string[0], StandIn.StartedActivities);
		Assert.Equal(installed ? new string[0] : new[] { Store + id }, StandIn.OpenedUrls);
		// The click is reported with its package id as the first parameter, followed by more.
		Assert.Contains(AdServer.TakeRequests(), r => r.StartsWith("POST /api/v1/update_clicked 200 url=" + id + "&"));
	}
}
