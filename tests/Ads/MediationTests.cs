/*
 * Mediation is driven through a first scene that holds MobileAd with either the shipped Vungle and
 * ZendeRo networks or FakeNetwork children, plus a Recorder that the handlers' Message lists call.
 * Each test serves its own network config under api/v1/<id>/android and reads the Recorder's
 * calls, the fakes' call counts and the controller's no-ad events. Scene must run first because it
 * assigns the fields. Random seeds predict weighted picks, and RunSeconds advances frames past
 * timeouts and minimum times.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 13: ad mediation (AdController with VungleController and ZendeRoController, the handlers, Message).
public class MediationTests : AdTest
{
	/// <summary>
	/// Assigned in Scene's build callback; xUnit makes a new instance for each test, so these never
	/// carry over.
	/// </summary>
	AdController ac;
	Recorder rec;
	AdInterstitialHandler inter;
	AdRewardVideoHandler video;
	/// <summary>
	/// Filled by the handler Scene adds after Open returns, so no-ad events raised during the
	/// scene's first frames are not kept.
	/// </summary>
	readonly List<AdController.TypeOfAd> noAd = new List<AdController.TypeOfAd>();

	// A network config of game "id" on the stand-in server.
	static string Config(string id, int rate, int minRate, string networks)
	{
		// rate makes every rate-th interstitial request show, minimum_rate is the least number of
		// seconds between shows, and networks carries each network's weights; the id is returned
		// so Scene(Config(...)) reads in one line.
		AdServer.Serve("api/v1/" + id + "/android", "{\"show\":1,\"rate\":" + rate + ",\"minimum_rate\":" + minRate + ",\"networks\":[" + networks + "]}");
		return id;
	}

	static string Net(string name, int interstitial, int banner = 0, int video = 0)
	{
		// One weight for each ad type; PicksAreWeighted uses these as shares of the pick.
		return "{\"name\":\"" + name + "\",\"interstitial\":" + interstitial + ",\"banner\":" + banner + ",\"reward_video\":" + video + "}";
	}

	// The first scene: MobileAd with the shipped networks (or those "networks" adds) and, unless left out, the
	// two handlers whose Message lists name the Recorder's methods.
	void Scene(string gameId, System.Action<AdController> networks = null, bool handlers = true)
	{
		Open("Menu", () =>
		{
			ac = MobileAd(gameId);
			(networks ?? (c => RealNetworks(c)))(ac);
			rec = Add<Recorder>("Flow");
			// Tests that call the controller directly leave out the handlers so they make no loads
			// of their own.
			if (!handlers) return;
			inter = rec.gameObject.AddComponent<AdInterstitialHandler>();
			inter.executeOnDone.Add(new Message(rec, "Done"));
			video = rec.gameObject.AddComponent<AdRewardVideoHandler>();
			video.executeOnReward.Add(new Message(rec, "Reward"));
			video.executeOnDone.Add(new Message(rec, "VideoDone"));
			video.executeOnNoAd.Add(new Message(rec, "NoAd"));
		});
		// Subscribed only once the controller exists, after the load.
		ac.subscribeToNoAdAvailableEvent((s, e) => noAd.Add(e.adEvent));
	}

	static FakeNetwork Fake(AdController ac, string name, string answer = "loaded")
	{
		FakeNetwork f = Add<FakeNetwork>(name, ac.transform);
		f.netName = name;
		f.answer = answer;
		return f;
	}

	[Fact]
	public void ShippedConfigShowsEverySecondInterstitialThroughZendeRoAndRewardsAFullVungleVideo()
	{
		Scene("1");
		Assert.True(ac.isReady);
		Assert.True(ac.AreAdsShown());
		// The first launch is counted as 1 by the controller itself.
		Assert.Equal(1, PlayerPrefs.GetInt("AppLaunchedTimes"));
		Assert.Equal("YOUR_VUNGLE_ANDROID_APP_ID", Vungle.AppId);

		inter.showInterstitial();
		// The shipped config skips the first request, yet the handler still runs Done.
		Assert.Equal(new[] { "done" }, rec.Calls);
		Assert.Null(GameObject.Find("_interstitial"));
		inter.showInterstitial();
		AdServer.TakeRequests();
		GameObject.Find("_interstitial/close").SendMessage("OnMouseDown");
		Run(3);
		Assert.Equal(new[] { "done", "done" }, rec.Calls);
		// Closing the shown ad is expected to start fetching the next image.
		Assert.Contains(AdServer.TakeRequests(), r => r.StartsWith("GET /images/"));	// the next one preloaded

		video.showRewardVid();
		Assert.Equal(1, Vungle.Plays);
		// The full video gives the reward before VideoDone.
		Assert.Equal(new[] { "done", "done", "reward", "videodone" }, rec.Calls);
		NoExceptions();
	}

	[Fact]
	public void AnInterstitialLeftOnScreenAcrossTheSceneLoadKeepsItsImageWhileTheNextLoads()
	{
		Scene("1");
		StandIn.RegisterScene("Level", () => Add<AdInterstitialHandler>("Inter"));
		LevelLoader loader = Add<LevelLoader>("Loader");
		loader.ShowInterstitial = true;
		// Spending the skipped request here makes the loader's request the one that shows.
		inter.showInterstitial();	// the first of every two requests shows nothing
		loader.loadLevel(1);
		Texture2D shown = GameObject.Find("_interstitial").GetComponent<SpriteRenderer>().sprite.texture;
		AdServer.TakeRequests();
		Run(12);
		Assert.Equal("Level", Application.loadedLevelName);
		Assert.Contains(AdServer.TakeRequests(), r => r.StartsWith("GET /images/"));
		// A destroyed Unity Object converts to false, so this checks that the image shown survived
		// the load and the next fetch.
		Assert.True(shown);
	}

	[Fact]
	public void SkippedRewardVideoEndsWithoutReward()
	{
		Scene("1");
		// Watching only 12 seconds counts as a skip.
		Vungle.WatchedSeconds = 12;
		video.showRewardVid();
		Assert.Equal(new[] { "videodone" }, rec.Calls);
	}

	[Fact]
	public void OnlyPresentNetworksWithTheCapabilityAreUsedElseTheNoAdEventFires()
	{
		// Vungle plays no interstitial and no banner; admob is not in the scene; ZendeRo is not in the config.
		Scene(Config("caps", 1, 0, Net("vungle", 5, 3, 0) + "," + Net("admob", 9, 9, 9)));
		Assert.NotNull(Vungle.AppId);
		// No _adCamera exists, since ZendeRo is not in the config.
		Assert.Null(GameObject.Find("_adCamera"));
		ac.loadInterstitial();
		ac.loadRewardVid();
		ac.loadBanner();
		// One no-ad event for each load, in call order.
		Assert.Equal(new[] { AdController.TypeOfAd.Iterstitial, AdController.TypeOfAd.RewardVideo, AdController.TypeOfAd.Banner }, noAd);
		inter.showInterstitial();
		video.showRewardVid();
		Assert.Equal(0, Vungle.Plays);
		// The interstitial handler still runs Done without an ad, while the video handler runs
		// NoAd.
		Assert.Equal(new[] { "done", "noad" }, rec.Calls);
	}

	[Fact]
	public void PicksAreWeighted()
	{
		FakeNetwork a = null, b = null;
		// admob weighs 1 and chartboost 3, out of 4; a Range(0, 4) roll of 0 is expected to pick
		// admob, 1 to 3 chartboost.
		Scene(Config("weights", 1, 0, Net("admob", 1) + "," + Net("chartboost", 3)), c => { a = Fake(c, "admob"); b = Fake(c, "chartboost"); }, false);
		var picked = new HashSet<string>();
		for (int seed = 0; seed < 12; seed++)
		{
			Random.InitState(seed);
			string expected = Random.Range(0, 4) < 1 ? "admob" : "chartboost";
			Random.InitState(seed);
			int before = b.Count("cacheInterstitial");
			ac.loadInterstitial();
			// The network picked is told by whether chartboost's cache count rose.
			Assert.Equal(expected, b.Count("cacheInterstitial") > before ? "chartboost" : "admob");
			picked.Add(expected);
		}
		// Twelve seeds must reach both networks.
		Assert.Equal(2, picked.Count);
	}

	[Fact]
	public void OnlyEveryRateThRequestShowsAndNoneWithinTheMinimumTime()
	{
		FakeNetwork a = null;
		// Every third request may show, but never within 10 seconds of the last show.
		Scene(Config("rate", 3, 10, Net("admob", 1)), c => a = Fake(c, "admob"));
		for (int i = 0; i < 3; i++) inter.showInterstitial();
		Assert.Equal(1, a.Count("showInterstitial"));
		Assert.Equal(3, rec.Count("done"));

		// Requests 4 to 7 include the third of the next round, but all fall within the 10 seconds,
		// so none shows; each still runs Done.
		for (int i = 0; i < 4; i++) inter.showInterstitial();
		Assert.Equal(1, a.Count("showInterstitial"));
		Assert.Equal(7, rec.Count("done"));

		// The rate-th request held back by the minimum time shows once that time has passed.
		RunSeconds(10);
		inter.showInterstitial();
		Assert.Equal(2, a.Count("showInterstitial"));
	}

	[Theory]
	[InlineData("failed")]
	[InlineData("")]
	public void AFailingOrSilentNetworkIsDroppedForThatPickOnly(string answer)
	{
		FakeNetwork a = null, b = null;
		Scene(Config("fail", 1, 0, Net("admob", 1000) + "," + Net("chartboost", 1)), c =>
		{
			// The 1000 to 1 weights make admob the first pick; a one-second timeout bounds a
			// silent answer.
			c.eventFailedTimeOut = 1;
			a = Fake(c, "admob", answer);
			b = Fake(c, "chartboost");
		}, false);
		ac.loadInterstitial();
		Assert.Equal(1, a.Count("cacheInterstitial"));
		RunSeconds(0.9f);
		// A failure moves on to chartboost at once, while a silent admob is dropped only once the
		// timeout passes between 0.9 and 1.1 seconds.
		Assert.Equal(answer == "failed" ? 1 : 0, b.Count("cacheInterstitial"));
		RunSeconds(0.2f);
		Assert.Equal(1, b.Count("cacheInterstitial"));
		Assert.True(ac.isAdLoaded(AdController.TypeOfAd.Iterstitial));

		ac.loadInterstitial();
		// The drop lasts for that pick only: the next load asks admob again.
		Assert.Equal(2, a.Count("cacheInterstitial"));
	}

	[Fact]
	public void AShowAskedWithNothingLoadedWaitsForTheLoad()
	{
		FakeNetwork a = null;
		Scene(Config("defer", 1, 0, Net("admob", 1, 0, 1)), c => { c.eventFailedTimeOut = 1; a = Fake(c, "admob", ""); }, false);
		ac.showInterstitial();
		ac.showRewardVid();
		// Nothing is loaded yet, so neither show plays at once.
		Assert.Equal(0, a.Count("showInterstitial") + a.Count("showRewardVideo"));
		a.answer = "loaded";
		// The silent first load times out; the retry answers "loaded", and the waiting shows then
		// play.
		RunSeconds(1.1f);	// the silent load times out and the retry loads
		Assert.Equal(1, a.Count("showInterstitial"));
		Assert.Equal(1, a.Count("showRewardVideo"));
	}

	// A no-ad answer to the preloads: the next shows run their no-ad actions and load again, so later ones play.
	[Fact]
	public void AfterANoAdAnswerTheHandlersLoadAgain()
	{
		FakeNetwork b = null;
		Scene(Config("nofill", 1, 0, Net("admob", 1000, 0, 1000) + "," + Net("chartboost", 1, 0, 1)), c =>
		{
			c.eventFailedTimeOut = 1;
			// admob fails and chartboost stays silent, so both preloads end in no-ad events after
			// the timeout.
			Fake(c, "admob", "failed");
			b = Fake(c, "chartboost", "");
		});
		RunSeconds(1.1f);
		Assert.Equal(2, noAd.Count);
		b.answer = "loaded";
		for (int i = 0; i < 2; i++)
		{
			inter.showInterstitial();
			video.showRewardVid();
		}
		Assert.Equal(1, b.Count("showInterstitial"));
		// First round: the interstitial handler runs Done with no ad and the video runs NoAd, and
		// both load again; second round: chartboost plays both.
		Assert.Equal(new[] { "done", "noad", "done", "reward", "videodone" }, rec.Calls);
	}

	[Fact]
	public void ANetworkIsRemovedAfterRemoveAdOnFailsFailures()
	{
		FakeNetwork a = null, b = null;
		Scene(Config("remove", 1, 0, Net("admob", 1000) + "," + Net("chartboost", 1)), c =>
		{
			// A network is removed after two failures.
			c.removeAdOnFails = 2;
			a = Fake(c, "admob", "failed");
			b = Fake(c, "chartboost");
		}, false);
		for (int i = 0; i < 3; i++) ac.loadInterstitial();
		// admob is tried on the first two loads and then removed, while chartboost takes each of
		// the three loads.
		Assert.Equal(2, a.Count("cacheInterstitial"));
		Assert.Equal(3, b.Count("cacheInterstitial"));
	}

	[Fact]
	public void TheOnlyNetworkFailingIsRetriedUntilRemovedThenNoAd()
	{
		FakeNetwork a = null;
		Scene(Config("alone", 1, 0, Net("admob", 1)), c => a = Fake(c, "admob", "failed"), false);
		ac.loadInterstitial();
		// One load retries the only network; three attempts are expected before it is dropped and
		// one no-ad event fires.
		Assert.Equal(3, a.Count("cacheInterstitial"));
		Assert.Equal(new[] { AdController.TypeOfAd.Iterstitial }, noAd);
	}

	// No config from the server (404: the default response), or one missing "show" or "networks": no ads.
	[Theory]
	[InlineData("none", null, false)]
	[InlineData("noshow", "{\"rate\":1,\"minimum_rate\":0,\"networks\":[{\"name\":\"vungle\",\"reward_video\":1}]}", false)]
	[InlineData("nonetworks", "{\"show\":1,\"rate\":1,\"minimum_rate\":0}", true)]
	public void WithoutAUsableConfigNoAdsShow(string id, string json, bool shown)
	{
		if (json != null) AdServer.Serve("api/v1/" + id + "/android", json);
		Scene(id);
		Assert.True(ac.isReady);
		Assert.Equal(shown, ac.AreAdsShown());
		// The launch is counted even without a usable config.
		Assert.Equal(1, PlayerPrefs.GetInt("AppLaunchedTimes"));
		inter.showInterstitial();
		video.showRewardVid();
		Assert.Equal(0, Vungle.Plays);
		Assert.Null(GameObject.Find("_interstitial"));
		// With ads on but no networks, the handlers still run Done and NoAd; with ads off they run
		// neither.
		Assert.Equal(shown ? new[] { "done", "noad" } : new string[0], rec.Calls);
	}

	[Fact]
	public void AdsControllerShowsTheBannerAndHidesItWhileAnInterstitialPlays()
	{
		FakeNetwork a = null;
		Scene(Config("banner", 1, 0, Net("admob", 1, 1)), c => a = Fake(c, "admob"), false);
		StandIn.RegisterScene("Game", () => Add<AdsController>("Ads"));
		Application.LoadLevel("Game");
		Run(2);
		// Loading the Game scene has AdsController initialise the network, cache and show the
		// banner and preload an interstitial.
		Assert.Equal(new[] { "init", "cacheBanner", "showBanner", "cacheInterstitial" }, a.Calls);
		a.Calls.Clear();
		Object.FindObjectOfType<AdsController>().ShowInterstitial();
		// The banner is hidden around the interstitial and shown again after it.
		Assert.Equal(new[] { "hideBanner", "showInterstitial", "showBanner" }, a.Calls);
	}

	[Fact]
	public void AdBannerHandlerShowsTheBannerOnceReadyAndASceneLoadHidesIt()
	{
		FakeNetwork a = null;
		Scene(Config("banner2", 1, 0, Net("admob", 0, 1)), c =>
		{
			a = Fake(c, "admob");
			Add<AdBannerHandler>("Banner");
		}, false);
		// AdBannerHandler shows the banner as soon as it is loaded.
		Assert.Equal(new[] { "init", "cacheBanner", "showBanner" }, a.Calls);
		StandIn.RegisterScene("Next", () => { });
		Application.LoadLevel("Next");
		Run(2);
		// The scene load's last call to the network is hideBanner.
		Assert.Equal("hideBanner", a.Calls.Last());
	}
}
