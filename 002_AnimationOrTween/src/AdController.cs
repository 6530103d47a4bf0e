using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using SimpleJSON;
using UnityEngine;
using Debug = UnityEngine.Debug;

[Serializable]
[RequireComponent(typeof(AdCampaignController))]
public class AdController : MonoBehaviour {
	public static AdController instance;

	public enum TypeOfAd {
		Banner,
		Iterstitial,
		RewardVideo
	}
	
	public string gameID = "1";
	private string adDataRequestURL = "http://ads.example/api/v1/{0}/{1}";

	private List<AdNetwork> adNetworks;

	public List<CrossPromoAds> CrossPromoAds;

	public string[] whereToSpawn;
	
	public bool isReady
	{
		get { return _isReady; }
		set { } 
	}
	
	public int removeAdOnFails = 3;
	
	public float eventFailedTimeOut = 4;
	
	private AdCampaignController adCampaignController;
	
	private int currentAdCounter;
	private float prevInterShowTime;
	
	public bool hideBannerOnLoad = true;

	// if default response cannot be fetched, this response will be used.
	private string defaultResponse = 
		"{\"show\":0,\"rate\":999,\"minimum_rate\":999,\"networks\":[{\"name\":\"admob\",\"interstitial\":0,\"banner\":0,\"reward_video\":0},{\"name\":\"chartboost\",\"interstitial\":0,\"banner\":0,\"reward_video\":0},{\"name\":\"applovin\",\"interstitial\":0,\"banner\":0,\"reward_video\":0},{\"name\":\"vungle\",\"interstitial\":0,\"banner\":0,\"reward_video\":0},{\"name\":\"revmob\",\"interstitial\":0,\"banner\":0,\"reward_video\":0},{\"name\":\"inmobi\",\"interstitial\":0,\"banner\":0,\"reward_video\":0}]}";

	private bool showAds = true;
	private int adRate = 5;
	private int minAdRate = 600;

	public bool useGoogleAnalytics = true;


	AdNetwork currSelectedBanner;
	AdNetwork currSelectedInterstitial;
	AdNetwork currSelectedRewardVid;

	bool isBannerLoading;
	bool isInterstitialLoading;
	bool isRewardVideoLoading;

	bool showBannerOnLoad;
	bool showInterstitialOnLoad;
	bool showRewardVideoOnLoad;
	bool showForceInterstitialOnLoad;

	List<EventHandler<AdEventParams>> adDoneShowing;
	List<EventHandler<RewardVidData>> rewardComplete;
	List<EventHandler<AdEventParams>> noAdAvailable;

	bool showBannerRequested;

	IEnumerator bannerTimeoutCoroutine;
	IEnumerator interstitialTimoutCoroutine;
	IEnumerator rewardvidTimeoutCoroutine;

	private bool _isReady;

	private Stopwatch stopwatch = new Stopwatch();
	public float TimeSpent { get; set; }

	public bool IsFirstShow { get; set; }
	public bool IsDoneFetching { get; set; }

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
			return;
        }

		IsFirstShow = true;
		stopwatch.Start();
        instance = this;

        PlayerPrefs.SetInt("AppLaunchedTimes", PlayerPrefs.GetInt("AppLaunchedTimes", 0) + 1);

        TimeSpent = 0;
        PlayerPrefs.Save();
		DontDestroyOnLoad(gameObject);
        
		adCampaignController = GetComponent<AdCampaignController>();

		#if UNITY_ANDROID
		string platform = "android";
		#else
		string platform = "android";
		#endif

		adDataRequestURL = string.Format(adDataRequestURL, gameID, platform);

		currentAdCounter = 0;

		var adNetworksTmp = new List<IAdNetwork>(transform.childCount);
		GetComponentsInChildren(false, adNetworksTmp);
		StartCoroutine(initAdData(adNetworksTmp));
		
		adDoneShowing = new List<EventHandler<AdEventParams>>(1);
		rewardComplete = new List<EventHandler<RewardVidData>>(1);
		noAdAvailable = new List<EventHandler<AdEventParams>>(1);
		
		bannerTimeoutCoroutine = timeoutAdBanner();
		interstitialTimoutCoroutine = timeoutAdInterstitial();
		rewardvidTimeoutCoroutine = timeoutRewardVideo();
    }

	public float getTimeSpent()
	{
		stopwatch.Stop();
		float timeToAdd = 0.001f * stopwatch.ElapsedMilliseconds;

		TimeSpent += timeToAdd;

		stopwatch.Reset();
		stopwatch.Start();

		foreach (CrossPromoAds ad in this.CrossPromoAds)
		{
			foreach (ScreenAdds screen in ad.ads)
			{
				screen.updateTime(timeToAdd);
			}
		}
		return TimeSpent;
	}

	void OnApplicationQuit ()
	{
		stopwatch.Stop();
		float timeToAdd = 0.001f * stopwatch.ElapsedMilliseconds;

		stopwatch.Reset();
		TimeSpent += timeToAdd;
	}

	IEnumerator initAdData (List<IAdNetwork> adNetworksTmp)
	{
		using (var www = new WWW (adDataRequestURL))
		{
			yield return www;

			string data;
			if (string.IsNullOrEmpty(www.error))
			{
				data = www.text;
			}
			else
			{
				data = defaultResponse;
				Debug.Log(www.error);
			}
			Debug.Log("first call " + data);
			
			// places in the list with higher priority go first.
			adNetworks = new List<AdNetwork>(adNetworksTmp.Count);
			try
			{
				JSONNode response = JSON.Parse(data);
				
				showAds = response["show"].AsInt > 0;
				adRate = response["rate"].AsInt;
				minAdRate = response["minimum_rate"].AsInt;
				prevInterShowTime = -minAdRate;
				
				var networkArr = response["networks"].AsArray;
				if (networkArr.Count==0)
				{
					data = defaultResponse;
					response = JSON.Parse(data);
					networkArr = response["networks"].AsArray;
				}

				Debug.Log("second call " + data);
				
				IAdNetwork matchingNetwork;
				string name;
				for (int i = 0; i<networkArr.Count; ++i)
				{
					name = networkArr[i]["name"].Value.ToLower();
					matchingNetwork = null;
					for (int j = adNetworksTmp.Count-1; j>=0; --j)
					{
						if (adNetworksTmp[j].getName().ToLower().Equals(name))
						{
							matchingNetwork = adNetworksTmp[j];
							break;
						}
					}
					if (matchingNetwork != null)
					{
						int interstitialW = networkArr[i]["interstitial"].AsInt;
						int rewardW       = networkArr[i]["reward_video"].AsInt;
						int bannerW       = networkArr[i]["banner"].AsInt;
						if (interstitialW!=0 || rewardW!=0 || bannerW!=0)
						{
							matchingNetwork.init();

							adNetworks.Add(new AdNetwork(matchingNetwork, interstitialW, bannerW, rewardW));
							
							matchingNetwork.onAdFailedToLoad += onAdFailedToLoad;
							matchingNetwork.onAdLoaded += onAdLoaded;
							matchingNetwork.adDoneShowing += onAdDone;
							matchingNetwork.rewardVidDone += onRewardDone;
						}
					}
				}
			}
			catch(Exception e)
			{
				Debug.Log(e.Message);
				for (int i = adNetworksTmp.Count-1; i>=0; --i)
				{
					adNetworks.Add(new AdNetwork(adNetworksTmp[i], 0, 0, 0));
					
					adNetworksTmp[i].onAdFailedToLoad += onAdFailedToLoad;
					adNetworksTmp[i].onAdLoaded += onAdLoaded;
					adNetworksTmp[i].adDoneShowing += onAdDone;
					adNetworksTmp[i].rewardVidDone += onRewardDone;
				}
				removeInvalidNetworks();
				yield break;
			}
			removeInvalidNetworks();

			_isReady = true;
		}
		yield return StartCoroutine(adCampaignController.loadAdInformation());
		
		foreach(CrossPromoAds adList in this.CrossPromoAds)
		{
			yield return StartCoroutine(fetchAdSpawnParams(adList.id, adList.ads));
		}
		IsDoneFetching = true;
	}
	
	private IEnumerator fetchAdSpawnParams(string id, List<ScreenAdds> list)
	{
		string adRequestURL = "http://ads.example/api/v1/campaign-settings/" + id;
		Debug.Log(adDataRequestURL);
		Debug.Log(adRequestURL);
		using (WWW www = new WWW(adRequestURL))
		{
			yield return www;
			string data;
			if (string.IsNullOrEmpty(www.error))
			{
				data = www.text;
			}
			else
			{
				data = 
					"{\"game_name\": \"Bublle\",\"screens\": [{\"name\": \"1\",\"campaign_setting_id\": 1,\"session_number\": 2,\"first_show_seconds\": 120,\"show_seconds\": 130},{\"name\": \"Testing\",\"campaign_setting_id\": 1,\"session_number\": 12,\"first_show_seconds\": 24,\"show_seconds\": 16}]}";
				Debug.Log(www.error);
			}
			
			JSONNode N = JSON.Parse(data);
			try {
			JSONArray screens = N["screens"].AsArray;
			
			for(int z = 0; z < screens.Count; z++)
			{
				string name = screens[z]["name"];
				string campaign_setting_id = screens[z]["campaign_setting_id"];
				int session_number = screens[z]["session_number"].AsInt;
				float first_show_seconds = screens[z]["first_show_seconds"].AsFloat;
				float show_seconds = screens[z]["show_seconds"].AsFloat;
				
				list.Add(new ScreenAdds(campaign_setting_id, session_number, first_show_seconds, show_seconds, name));
				Debug.Log("scenename: " + name);
			}
			}
			catch { }
		}
	}
	
	public bool AreAdsShown ()
	{
		return showAds;
	}

	void OnLevelWasLoaded(int level)
	{
		if (hideBannerOnLoad)
		{
			hideBanner();
		}
	}

	public void loadBanner()
	{
		if (!showAds)
		{
			Debug.Log("loadBanner - !showAds");
			return;
		}

		if (isBannerLoading)
		{
			Debug.Log("loadBanner - isBannerLoading");
			return;
		}

		if (currSelectedBanner != null)
		{
			Debug.Log("loadBanner - currSelectedBanner != null");
			hideBanner();
		}

		showBannerRequested = false;

		currSelectedBanner = GetAdNetwork(TypeOfAd.Banner);
		if (currSelectedBanner != null)
		{
			Debug.Log("loadBanner - currSelectedBanner != null  2nd");
			isBannerLoading = true;
			if (currSelectedBanner.adNetwork.getName().Equals("inmobi") || currSelectedBanner.adNetwork.getName().Equals("revmob"))
			{				
				Debug.Log("loadBanner - inmobi || revmob");
				currSelectedBanner.adNetwork.cacheBanner();
				isBannerLoading = false;
				if (showBannerOnLoad)
				{
					Debug.Log("loadBanner - showBannerOnLoad = false");
					showBannerOnLoad = false;
					showBanner();
				}
			} else {
				Debug.Log("loadBanner - !(inmobi || revmob)");
				StopCoroutine(bannerTimeoutCoroutine);
				bannerTimeoutCoroutine = timeoutAdBanner();
				StartCoroutine(bannerTimeoutCoroutine);
				currSelectedBanner.adNetwork.cacheBanner();
			}
		} else {
			Debug.Log("loadBanner == null");
			onNoAd(this, new AdEventParams(TypeOfAd.Banner));
		}
	}

	public void showBanner()
	{
		if (!showAds)
		{
			Debug.Log("showBanner - !showAds");
			return;
		}

		if (isBannerLoading)
		{
			Debug.Log("showBanner - isBannerLoading");
			showBannerOnLoad = true;
			return;
		}

		if (currSelectedBanner == null)
		{
			Debug.Log("showBanner - currSelectedBanner == null");
			loadBanner();
		}

		if (currSelectedBanner == null)
		{
			Debug.Log("showBanner - currSelectedBanner IS STILL == null");
			return;
		}

		showBannerRequested = true;

		currSelectedBanner.adNetwork.showBanner();
		if (currSelectedBanner.adNetwork.getName().Equals("inmobi") || currSelectedBanner.adNetwork.getName().Equals("revmob"))
		{
			Debug.Log("showBanner - inmobi || revmob");
			StopCoroutine(bannerTimeoutCoroutine);
			bannerTimeoutCoroutine = timeoutAdBanner();
			StartCoroutine(bannerTimeoutCoroutine);
		}
	}

	public void hideBanner()
	{
		if (currSelectedBanner == null)
		{
			return;
		}

		showBannerRequested = false;
		showBannerOnLoad = false;
		isBannerLoading =false;
		currSelectedBanner.adNetwork.hideBanner();
		currSelectedBanner = null;
	}

	void tempHideBanner()
	{
		if (currSelectedBanner != null)
		{
			showBannerOnLoad = false;
			currSelectedBanner.adNetwork.hideBanner();
		}
	}

	void restoreBanner()
	{
		if (currSelectedBanner != null)
		{
			currSelectedBanner.adNetwork.showBanner();
		}
	}

	public void loadInterstitial()
	{
		if (!showAds)
		{
			return;
		}

		if (isInterstitialLoading)
		{
			return;
		}

		currSelectedInterstitial = GetAdNetwork(TypeOfAd.Iterstitial);
		if (currSelectedInterstitial != null)
		{
			isInterstitialLoading = true;
			StopCoroutine(interstitialTimoutCoroutine);
			interstitialTimoutCoroutine = timeoutAdInterstitial();
			StartCoroutine(interstitialTimoutCoroutine);
			currSelectedInterstitial.adNetwork.cacheInterstitial();
		} else {
			onNoAd(this, new AdEventParams(TypeOfAd.Iterstitial));
		}
	}

	public void showInterstitial()
	{
		if (!showAds)
		{
			return;
		}

		if (currSelectedInterstitial == null)
		{
			loadInterstitial();
		}

		if (isInterstitialLoading)
		{
			showInterstitialOnLoad = true;
			return;
		}

		if (currSelectedInterstitial == null)
		{
			return;
		}

		float timeDiff = Time.time - prevInterShowTime;
		if (timeDiff < minAdRate)
		{
			currentAdCounter++;
			if (currentAdCounter%adRate == 0)
			{
				currentAdCounter--;
			}
		} else {
			currentAdCounter++;
		}
		if (currentAdCounter%adRate == 0 && timeDiff >= minAdRate)
		{
			prevInterShowTime = Time.time;
			tempHideBanner();
			currSelectedInterstitial.adNetwork.showInterstitial();
		} else {
			onAdDontShow(this, new AdEventParams(TypeOfAd.Iterstitial));
		}
	}

	public void loadRewardVid()
	{
		if (!showAds)
		{
			return;
		}

		if (isRewardVideoLoading)
		{
			return;
		}

		currSelectedRewardVid = GetAdNetwork(TypeOfAd.RewardVideo);
		if (currSelectedRewardVid != null)
		{
			isRewardVideoLoading = true;
			StopCoroutine(rewardvidTimeoutCoroutine);
			rewardvidTimeoutCoroutine = timeoutRewardVideo();
			StartCoroutine(rewardvidTimeoutCoroutine);
			currSelectedRewardVid.adNetwork.cacheRewardVideo();
		} else {
			onNoAd(this, new AdEventParams(TypeOfAd.RewardVideo));
		}
	}
	
	public void showRewardVid()
	{
		if (!showAds)
		{
			return;
		}

		if (currSelectedRewardVid == null)
		{
			loadRewardVid();
		}

		if (isRewardVideoLoading)
		{
			showRewardVideoOnLoad = true;
			return;
		}

		if (currSelectedRewardVid == null)
		{
			return;
		}

		tempHideBanner();
		currSelectedRewardVid.adNetwork.showRewardVideo();
	}

	public void showForcedInterstitial()
	{
		if (currSelectedInterstitial == null)
		{
			loadInterstitial();
		}

		if (isInterstitialLoading)
		{
			showForceInterstitialOnLoad = true;
			return;
		}

		if (currSelectedInterstitial == null)
		{		
			return;
		}

		prevInterShowTime = Time.time;
		tempHideBanner();
		currSelectedInterstitial.adNetwork.showInterstitial();
		currentAdCounter++;
	}

	IEnumerator showInterAdDelayed(float delay)
	{
		yield return new WaitForSeconds(delay);

		currSelectedInterstitial.adNetwork.showInterstitial();
	}

	IEnumerator showRewAdDelayed(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		currSelectedRewardVid.adNetwork.showRewardVideo();
	}

	int numberOfNetworks(TypeOfAd typeofAd)
	{
		int count = 0;
		for (int i = 0; i < adNetworks.Count; ++i)
		{
			if (typeofAd == TypeOfAd.Banner)
			{
				if (adNetworks[i].bannerW > 0)
				{
					count++;
				}
			} else if (typeofAd == TypeOfAd.Iterstitial)
			{
				if (adNetworks[i].interstitialW > 0)
				{
					count++;
				}
			} else if (typeofAd == TypeOfAd.RewardVideo)
			{
				if (adNetworks[i].rewardW > 0)
				{
					count++;
				}
			}
		}

		return count;
	}

	void onAdFailedToLoad (object sender, AdEventParams ad)
	{
		int weight = 0;
		bool removeNetwork = false;
		AdNetwork netw = null;

		switch(ad.adEvent)
		{
		case TypeOfAd.Banner:
			if (currSelectedBanner == null)
			{
				StopCoroutine(bannerTimeoutCoroutine);
				isBannerLoading = false;
				return;
			}

			if ((sender as IAdNetwork) != currSelectedBanner.adNetwork)
			{
				return;
			}

			StopCoroutine(bannerTimeoutCoroutine);
			isBannerLoading = false;

			netw = currSelectedBanner;
			weight = netw.bannerW;

			if (numberOfNetworks(TypeOfAd.Banner) > 1)
			{
				netw.bannerW = 0;
			}

			if (++netw.bannerFails>=removeAdOnFails)
			{
				removeNetwork = true;
				netw.bannerW = 0;
			}

			currSelectedBanner = null;

			if (showBannerRequested)
			{
				showBannerRequested = false;
				showBannerOnLoad = true;
			}

			loadBanner();

			if (!removeNetwork)
			{
				netw.bannerW = weight;
			}

			break;
		case TypeOfAd.Iterstitial:
			if (currSelectedInterstitial == null)
			{
				StopCoroutine(interstitialTimoutCoroutine);
				isInterstitialLoading = false;
				return;
			}
			
			if ((sender as IAdNetwork) != currSelectedInterstitial.adNetwork)
			{
				return;
			}
			
			StopCoroutine(interstitialTimoutCoroutine);
			isInterstitialLoading = false;
			
			netw = currSelectedInterstitial;
			weight = netw.interstitialW;
			
			if (numberOfNetworks(TypeOfAd.Iterstitial) > 1)
			{
				netw.interstitialW = 0;
			}
			
			if (++netw.interstitialFails>=removeAdOnFails)
			{
				removeNetwork = true;
				netw.interstitialW = 0;
			}
			
			currSelectedInterstitial = null;
			
			loadInterstitial();
			
			if (!removeNetwork)
			{
				netw.interstitialW = weight;
			}
			break;
		case TypeOfAd.RewardVideo:
			if (currSelectedRewardVid == null)
			{
				StopCoroutine(rewardvidTimeoutCoroutine);
				isRewardVideoLoading = false;
				return;
			}
			
			if ((sender as IAdNetwork) != currSelectedRewardVid.adNetwork)
			{
				return;
			}
			
			StopCoroutine(rewardvidTimeoutCoroutine);
			isRewardVideoLoading = false;
			
			netw = currSelectedRewardVid;
			weight = netw.rewardW;
			
			if (numberOfNetworks(TypeOfAd.RewardVideo) > 1)
			{
				netw.rewardW = 0;
			}
			
			if (++netw.rewardVideoFails>=removeAdOnFails)
			{
				removeNetwork = true;
				netw.rewardW = 0;
			}
			
			currSelectedRewardVid = null;
			
			loadRewardVid();
			if (!removeNetwork)
			{
				netw.rewardW = weight;
			}
			break;
		}
	}
	
	void onAdLoaded (object sender, AdEventParams ad)
	{
		switch(ad.adEvent)
		{
		case TypeOfAd.Banner:
			var senderNetwork = sender as IAdNetwork;
			if (currSelectedBanner == null)
			{
				if (senderNetwork != null)
				{
					senderNetwork.hideBanner();
				}
				return;
			}

			if (senderNetwork != currSelectedBanner.adNetwork)
			{
				if (senderNetwork != null)
				{
					senderNetwork.hideBanner();
				}
				return;
			}

			StopCoroutine(bannerTimeoutCoroutine);

			currSelectedBanner.bannerFails = 0;
			isBannerLoading = false;
			if (showBannerOnLoad)
			{
				showBannerOnLoad = false;
				showBanner();
			}
				break;
		case TypeOfAd.Iterstitial:
			if (currSelectedInterstitial == null)
			{
				
				return;
			}

			if ((sender as IAdNetwork) != currSelectedInterstitial.adNetwork)
			{
				return;
			}
			
			StopCoroutine(interstitialTimoutCoroutine);
			
			currSelectedInterstitial.interstitialFails = 0;
			isInterstitialLoading = false;
			if (showInterstitialOnLoad)
			{
				showInterstitialOnLoad = false;
				showInterstitial();
			}
			if (showForceInterstitialOnLoad)
			{
				showForceInterstitialOnLoad = false;
				showForcedInterstitial();
			}
			break;
		case TypeOfAd.RewardVideo:
			if (currSelectedRewardVid == null)
			{
				
				return;
			}
			
			if ((sender as IAdNetwork) != currSelectedRewardVid.adNetwork)
			{
				return;
			}
			
			StopCoroutine(rewardvidTimeoutCoroutine);
			
			currSelectedRewardVid.rewardVideoFails = 0;
			isRewardVideoLoading = false;
			if (showRewardVideoOnLoad)
			{
				showRewardVideoOnLoad = false;
				showRewardVid();
			}
			break;
		}
	}

	void removeInvalidNetworks()
	{
		for (int i = 0; i<adNetworks.Count; ++i)
		{
			if (!adNetworks[i].adNetwork.hasBannerAd())
			{
				adNetworks[i].bannerW = 0;
			}
			if (!adNetworks[i].adNetwork.hasInterstitialAd())
			{
				adNetworks[i].interstitialW = 0;
			}
			if (!adNetworks[i].adNetwork.hasVideoAd())
			{
				adNetworks[i].rewardW = 0;
			}
		}
	}

	AdNetwork GetAdNetwork(TypeOfAd adType)
	{
		int totalWeight = 0;
		for (int i = 0; i < adNetworks.Count; ++i)
		{
			if (adType == TypeOfAd.Banner)
			{
				totalWeight += adNetworks[i].bannerW;
			} else if (adType == TypeOfAd.Iterstitial)
			{
				totalWeight += adNetworks[i].interstitialW;
			} else if (adType == TypeOfAd.RewardVideo)
			{
				totalWeight += adNetworks[i].rewardW;
			}
				}

		int randNumber = UnityEngine.Random.Range(0, totalWeight);
		AdNetwork selectedNetwork = null;
		switch(adType) {
		case TypeOfAd.Banner:
			for (int i = 0; i<adNetworks.Count; ++i)
			{
				if (randNumber < adNetworks[i].bannerW)
				{
					selectedNetwork = adNetworks[i];
					break;
				}
				
				randNumber-=adNetworks[i].bannerW;
			}
			break;
		case TypeOfAd.Iterstitial:
			for (int i = 0; i<adNetworks.Count; ++i)
			{
				if (randNumber < adNetworks[i].interstitialW)
				{
					selectedNetwork = adNetworks[i];
					break;
				}
				
				randNumber-=adNetworks[i].interstitialW;
			}
			break;
		case TypeOfAd.RewardVideo:
			for (int i = 0; i<adNetworks.Count; ++i)
			{
				if (randNumber < adNetworks[i].rewardW)
				{
					selectedNetwork = adNetworks[i];
					break;
				}
				
				randNumber-=adNetworks[i].rewardW;
			}
			break;
		}
		return selectedNetwork;
	}

	IEnumerator timeoutAdBanner()
	{
		yield return new WaitForSeconds(eventFailedTimeOut);
		
		if (currSelectedBanner != null)
		{
			onAdFailedToLoad(currSelectedBanner.adNetwork, new AdEventParams(TypeOfAd.Banner));
		}
	}

	IEnumerator timeoutAdInterstitial()
	{
		yield return new WaitForSeconds(eventFailedTimeOut);
		
		if (currSelectedInterstitial != null)
		{
			onAdFailedToLoad(currSelectedInterstitial.adNetwork, new AdEventParams(TypeOfAd.Iterstitial));
		}
	}
	
	IEnumerator timeoutRewardVideo()
	{
		yield return new WaitForSeconds(eventFailedTimeOut);
		
		if (currSelectedRewardVid != null)
		{
			onAdFailedToLoad(currSelectedRewardVid.adNetwork, new AdEventParams(TypeOfAd.RewardVideo));
		}
	}

	public void subscribeToAdDoneEvent(EventHandler<AdEventParams> eventHandler)
	{
		adDoneShowing.Add(eventHandler);
	}
	
	public void subscribeToRewardDoneEvent(EventHandler<RewardVidData> eventHandler)
	{
		rewardComplete.Add(eventHandler);
	}
	public void subscribeToNoAdAvailableEvent(EventHandler<AdEventParams> eventHandler)
	{
		noAdAvailable.Add(eventHandler);
	}
	
	public void unsubscribeFromAdDoneEvent(EventHandler<AdEventParams> eventHandler)
	{
		adDoneShowing.Remove(eventHandler);
	}
	
	public void unsubscribeFromRewardDoneEvent(EventHandler<RewardVidData> eventHandler)
	{
		rewardComplete.Remove(eventHandler);
	}

	public void unsubscribeFromNoAdAvailableEvent(EventHandler<AdEventParams> eventHandler)
	{
		noAdAvailable.Remove(eventHandler);
	}

	void onAdDontShow(object sender, AdEventParams ad)
	{
		for (int i = 0; i < adDoneShowing.Count; ++i)
		{
			adDoneShowing[i](sender, ad);
		}
	}

	void onAdDone(object sender, AdEventParams ad)
	{
		restoreBanner();
		switch(ad.adEvent)
		{
		case TypeOfAd.Iterstitial:
			isInterstitialLoading = false;
			currSelectedInterstitial = null;
		break;
		case TypeOfAd.RewardVideo:
			isRewardVideoLoading = false;
			currSelectedRewardVid = null;
		break;
		}

		for (int i = 0; i < adDoneShowing.Count; ++i)
		{
			adDoneShowing[i](sender, ad);
		}
	}

	void onRewardDone(object sender, RewardVidData ad)
	{
		for (int i = 0; i < rewardComplete.Count; ++i)
		{
			rewardComplete[i](sender, ad);
		}	
	}

	
	void onNoAd(object sender, AdEventParams ad)
	{
		for (int i = 0; i < noAdAvailable.Count; ++i)
		{
			noAdAvailable[i](sender, ad);
		}	
	}

	public bool isAdLoaded(TypeOfAd ad)
	{
		switch(ad)
		{
		case TypeOfAd.Banner:
			if (isBannerLoading || currSelectedBanner == null)
			{
				return false;
			}
			return true;
		case TypeOfAd.Iterstitial:
			if (isInterstitialLoading || currSelectedInterstitial == null)
			{
				return false;
			}
			return true;
		case TypeOfAd.RewardVideo:
			if (isRewardVideoLoading || currSelectedRewardVid == null)
			{
				return false;
			}
			return true;
		}
		return false;
	}
	
	public AdCampaignController getAdCampaignController()
	{
		return adCampaignController;
	}
	
	public int getNumberOfAppLaunches()
	{
		return PlayerPrefs.GetInt("AppLaunchedTimes", 0);
	}
}
