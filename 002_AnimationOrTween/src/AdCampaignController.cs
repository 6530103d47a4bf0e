/*
 * Fetches a campaign's JSON, keeps its Android entries as CampaignBanner objects and picks banners
 * from them by weighted random roll. loadAdInformation must run first: it fills bannersList and
 * sets isReady, which loadBannerCO and loadBannersCO poll each frame before they pick. Each pick
 * then downloads its image in waitForBannerToLoad. On success every onBannerLoaded subscriber gets
 * the texture, and on failure every onBannerFailedToLoad subscriber is called. A download may also
 * open the store page when an earlier openBanner call asked for it. The single-banner path works
 * through loadedBanner, and the multi-banner path works through loadedBanners and a slot index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

[RequireComponent(typeof(AppInstalledCheck))]
public class AdCampaignController : MonoBehaviour {
	
	/// <summary>
	/// Substituted into the {0} slot of adDataRequestURL by loadAdInformation.
	/// </summary>
	public string campaignID = "11";
	string adDataRequestURL = "http://ads.example/api/v1/campaign/{0}";
	
	string defaultResponse = "{}";

	/// <summary>
	/// Cleared when loadBannersCO starts and set once its picks have been handed to the image
	/// downloads, so it does not wait for the images themselves.
	/// </summary>
	bool doneLoadingBanners = false;

    /// <summary>
    /// Chooses the analytics event category: campaign_interstitial when set, campaign_banner
    /// otherwise.
    /// </summary>
    public bool interstitial;

    public string Name
    {
        get;set;
    }
	
	/// <summary>
	/// Every Android entry of the last fetch; the picking methods change rate on these objects in
	/// place.
	/// </summary>
	List<CampaignBanner> bannersList;
	/// <summary>
	/// Result of the last multi-banner pick, indexed by the bannerNumber arguments; null until
	/// loadBannersCO has picked.
	/// </summary>
	CampaignBanner[] loadedBanners;
	/// <summary>
	/// Result of the last single pick, used by the no-argument openBanner, onShowCampaign and
	/// waitForBannerToLoad.
	/// </summary>
	CampaignBanner loadedBanner;

	/// <summary>
	/// Set at the end of loadAdInformation whether or not the request succeeded; both load
	/// coroutines wait on it.
	/// </summary>
	bool isReady = false;

	/// <summary>
	/// Set when an open is asked for before a banner exists, so the download coroutine opens the
	/// banner once its image arrives.
	/// </summary>
	bool openOnLoad = false;

	
	/// <summary>
	/// Handlers are called from the last added to the first, so a handler that removes itself
	/// during the call only shifts entries that have already been visited.
	/// </summary>
	List<System.EventHandler<AdCampaignData>> onBannerLoaded;
	List<System.EventHandler> onBannerFailedToLoad;
	
	AppInstalledCheck appInstalled;
	/// <summary>
	/// Both handler lists are created here, so subscribing only works after Awake has run.
	/// </summary>
	private void Awake(){
		appInstalled = GetComponent<AppInstalledCheck>();
		onBannerLoaded = new List<System.EventHandler<AdCampaignData>>();
		onBannerFailedToLoad = new List<System.EventHandler>();
	}
	
	public IEnumerator loadAdInformation(){
        // The template is replaced by its formatted result, so later calls reuse this URL.
        adDataRequestURL = string.Format (adDataRequestURL, campaignID);

        using (WWW www = new WWW(adDataRequestURL))
        {
            yield return www;



            string data;
            // An empty error string means the request succeeded; otherwise the error is logged and
            // defaultResponse is parsed instead.
            if (string.IsNullOrEmpty(www.error))
            {
                data = www.text;
            }
            else
            {
                data = defaultResponse;
                Debug.LogError(www.error);
            }
            
			
			JSONArray bannerEntries = JSON.Parse(data)["banners"].AsArray;
            Name = JSON.Parse(data)["name"];
			
			// The capacity is the full entry count, though only Android entries are added.
			bannersList = new List<CampaignBanner>(bannerEntries.Count);
			
			for(int i = 0; i < bannerEntries.Count; i++)
			{
				// The platform match ignores case, and entries for any other platform are dropped.
				string platform = bannerEntries[i]["platform"].Value.ToLower ();
                if (platform.Equals ("android"))
                {
                    // The url field is passed as both the id and the game URL. The id is what the
                    // installed check, the store link and the analytics label use.
                    bannersList.Add(new CampaignBanner(bannerEntries[i]["url"], bannerEntries[i]["image"], bannerEntries[i]["rate"].AsInt, bannerEntries[i]["url"]));
                    // The last element is the banner just added.
                    if(appInstalled.isAppInstalled(bannersList[bannersList.Count - 1].id))
                    {
                    	bannersList[bannersList.Count - 1].isInstalled = true;
                    }
                    print("new banners: " + bannersList[bannersList.Count - 1].imageURL);
                }
			}
        }
		isReady = true;
	}
	
	public CampaignBanner[] getBanners()
	{
		print ("getBannerS() - init");
		// Before LoadBanners has picked, this returns null; the check only logs that case.
		if (loadedBanners == null) {
			print ("getBannerS() - loadedBanners == null");
		}
		return loadedBanners;
	}



    /// <summary>
    /// Weighted pick. With rates 5, 3, 2 the total is 10; a roll of 6 passes the first (6 - 5 = 1)
    /// and 1 &lt; 3 picks the second. An installed app's rate is set to 0 in the shared list before
    /// the roll, so it is left out of every pick. Returns null when no app is left to pick.
    /// </summary>
    CampaignBanner getAdBannerCampaign()
    {        
        int totalRates = 0;
        for (int i = 0; i < bannersList.Count; i++)
        {
            if(appInstalled.isAppInstalled(bannersList[i].id))
            	bannersList[i].rate = 0;
            totalRates += bannersList[i].rate;

        }
        // Integer Random.Range excludes its upper bound, so the roll runs from 0 to totalRates -
        // 1. With all rates 0 the roll is 0, no entry passes roll < rate, and the result stays
        // null.
        int roll = UnityEngine.Random .Range(0, totalRates);
        CampaignBanner pickedBanner = null;

        for (int i = 0; i < bannersList.Count; i++)
        {
            if (roll < bannersList[i].rate)
            {
            	if(appInstalled.isAppInstalled(bannersList[i].id))
            	{
            		roll -= bannersList[i].rate;
            		bannersList[i].rate = 0;
            		continue;
            	}
                else
                {
                    pickedBanner = bannersList[i];
                    break;
                }
            }
            roll -= bannersList[i].rate;
        }

        return pickedBanner;
    }
	
    /// <summary>
    /// Fills up to ammount slots from a copy of the list. The copy holds the same banner objects,
    /// so a rate set to 0 here also changes the originals. This game's own id is given rate 0
    /// before the roll and passed over. Slots may stay null when the list runs out.
    /// </summary>
    CampaignBanner[] getAdBannersCampaign(int ammount)
    {
        // loadBannersCO reports each slot still null here through reportFailed.
        CampaignBanner[] banners = new CampaignBanner[ammount];
        List<CampaignBanner> copyOfBannersList = new List<CampaignBanner>(bannersList);
        for (int j = 0; j < ammount; j++)
        {
            
            int totalRates = 0;
            for (int i = 0; i < copyOfBannersList.Count; i++)
            {
                if(copyOfBannersList[i].id == Application.bundleIdentifier)
                    copyOfBannersList[i].rate = 0;
                totalRates += copyOfBannersList[i].rate;

            }
            // Each slot rolls again over what is left in the copy, with the total recomputed. With
            // rates 5, 3, 2 and a roll of 7, the first entry fails (7 < 5 is false) and leaves 2,
            // and 2 < 3 takes the second. The next slot then rolls over a total of 7.
            int roll = Random.Range(0, totalRates);
            for (int i = 0; i < copyOfBannersList.Count; i++)
            {
				if(copyOfBannersList[i].id == Application.bundleIdentifier)
				{
					roll -= copyOfBannersList[i].rate;
					copyOfBannersList[i].rate = 0;
					continue;
				}
				if (roll < copyOfBannersList[i].rate)
                {
					if(copyOfBannersList[i].isInstalled)
					{
						copyOfBannersList[i].isInstalled = true;
						banners[j] = copyOfBannersList[i];
					}
					else
					{
                    	banners[j] = copyOfBannersList[i];
                    	// Removing the pick from the copy keeps it out of later slots, while
                    	// bannersList still holds it.
                    	copyOfBannersList.RemoveAt(i);
                    	break;
					}
                }
                roll -= copyOfBannersList[i].rate;
                if (i == copyOfBannersList.Count - 1)
                {
                    copyOfBannersList.RemoveAt(i);
                }
            }
        }
        return banners;
    }
	
	/// <summary>
	/// Starts the single pick as a coroutine so it can wait on isReady, and returns at once.
	/// </summary>
	public void loadBanner(){
		StartCoroutine (loadBannerCO ());
	}
	
	IEnumerator loadBannerCO(){

		while (!isReady) {
			yield return null;		
		}
		
		loadedBanner = getAdBannerCampaign ();
		if (loadedBanner != null) {
            // An entry whose id is "empty" goes to the failure subscribers and no image is fetched
            // for it.
            if (loadedBanner.id.Equals("empty"))
            {
                reportFailed();
                yield break; //Default banner, no need to continue past it
            }
            else
            {
                // The no-argument overload downloads loadedBanner's image.
                StartCoroutine(waitForBannerToLoad());
            }
			
		} else {
            reportFailed();
		}
	}

    /// <summary>
    /// Picks number banners at once. Each usable pick starts its own download, so loaded events can
    /// arrive in any order.
    /// </summary>
    public void LoadBanners(int number)
    {
        StartCoroutine(loadBannersCO(number));
    }

    IEnumerator loadBannersCO(int ammount)
    {
        doneLoadingBanners = false;

        Debug.Log("Started loading banners");
        while (!isReady)
        {
            yield return null;
        }

        loadedBanners = getAdBannersCampaign(ammount);
        // The array has exactly ammount slots, as getAdBannersCampaign sized it.
        for (int i = 0; i < ammount; i++)
        {

            if (loadedBanners[i] != null)
            {
                if (loadedBanners[i].id.Equals("empty"))
                {
                    reportFailed();
                    continue; //Default banner, no need to continue past it
                }
                else
                {
                    StartCoroutine(waitForBannerToLoad(i));
                }
            }
            else
            {
                reportFailed();
            }
        }
        doneLoadingBanners = true;
        Debug.Log("Done loading banners");
    }

    /// <summary>
    /// Calls every failure subscriber with null event args, last subscribed first.
    /// </summary>
    void reportFailed()
    {
        for (int i = onBannerFailedToLoad.Count - 1; i >= 0; i--)
        {
            onBannerFailedToLoad[i].Invoke(this, null);
        }
    }

    /// <summary>
    /// Downloads the image for one slot unless it already holds a texture from an earlier pick,
    /// then gives subscribers that texture. Subscribers are not told which slot it belongs to.
    /// </summary>
    IEnumerator waitForBannerToLoad(int bannerNumber)
    {
        if (loadedBanners[bannerNumber].texture == null)
        {
            Debug.Log("waitForBannerToLoad - imageURL: " + loadedBanners[bannerNumber].imageURL);

            // Spaces are percent-encoded before the request; other characters are passed as they
            // are.
            string url = loadedBanners[bannerNumber].imageURL.Replace(" ", "%20");
            WWW www = new WWW(url);
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                loadedBanners[bannerNumber].setTexture(www.texture);
                for (int i = onBannerLoaded.Count - 1; i >= 0; i--)
                {
                    onBannerLoaded[i].Invoke(this, new AdCampaignData(loadedBanners[bannerNumber].texture));
                }
                // Because openBanner clears openOnLoad, an open requested during loading is
                // carried out only by the first slot to finish.
                if (openOnLoad)
                {
                    openBanner(bannerNumber);
                    yield break;
                }
            }
            else
            {
                for (int i = onBannerFailedToLoad.Count - 1; i >= 0; i--)
                {
                    onBannerFailedToLoad[i].Invoke(this, null);
                }
                print(www.error);
            }
        }
        else
        {
            for (int i = onBannerLoaded.Count - 1; i >= 0; i--)
            {
                onBannerLoaded[i].Invoke(this, new AdCampaignData(loadedBanners[bannerNumber].texture));
            }
            if (openOnLoad)
            {
                openBanner(bannerNumber);
            }
        }
    }

	/// <summary>
	/// Runs the same flow for loadedBanner, without the space encoding.
	/// </summary>
	IEnumerator waitForBannerToLoad(){
		if (loadedBanner.texture == null) {
			WWW www = new WWW(loadedBanner.imageURL);
			yield return www;
			if (string.IsNullOrEmpty(www.error))
            {
                loadedBanner.setTexture(www.texture);
                for (int i = onBannerLoaded.Count - 1; i >= 0; i--)
                {
                    onBannerLoaded[i].Invoke(this, new AdCampaignData(loadedBanner.texture));
                }
                if (openOnLoad)
                {
                	openBanner ();
                	yield break;
                }
            } else {
                for (int i = onBannerFailedToLoad.Count - 1; i >= 0; i--)
                {
                    onBannerFailedToLoad[i].Invoke(this, null);
                }
				print(www.error);
			}
		} else {
			for (int i = onBannerLoaded.Count - 1; i >= 0; i--)
            {
                onBannerLoaded[i].Invoke(this, new AdCampaignData(loadedBanner.texture));
            }
            if (openOnLoad)
            {
            	openBanner ();
            }
		}
	}
	
	/// <summary>
	/// With no banner picked yet, sets openOnLoad and starts a single load, so the store page opens
	/// once that banner's image has downloaded.
	/// </summary>
	public void openBanner(){
		// Cleared first so a later finished download does not open the page again.
		openOnLoad = false;
		if (loadedBanner != null) {

            if (AdController.instance.useGoogleAnalytics)
            {
                GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
                GoogleAnalytics.Client.SetEventCategory(interstitial ? "campaign_interstitial" : "campaign_banner");
                GoogleAnalytics.Client.SetEventAction("click");
                GoogleAnalytics.Client.SetEventLabel(loadedBanner.id);
                GoogleAnalytics.Client.Send();
            }
            else
            {
                Debug.LogWarning("Not using google analytics");
            }

			// The banner id is used as the store package id.
			Application.OpenURL ("market://details?id=" + loadedBanner.id);
		}
		else
		{
            openOnLoad = true;
			loadBanner();
		}
	}
	
    /// <summary>
    /// bannerNumber must be below the count given to LoadBanners; negative values are only logged.
    /// </summary>
    public void openBanner(int bannerNumber)
    {
        if (bannerNumber < 0)
        {
            Debug.Log("UNRESOLVED BANNER NUMBER");
            return;
        }
        openOnLoad = false;
        if (loadedBanners != null && loadedBanners[bannerNumber] != null)
        {

            if (AdController.instance.useGoogleAnalytics)
            {
                GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
                GoogleAnalytics.Client.SetEventCategory(interstitial ? "campaign_interstitial" : "campaign_banner");
                GoogleAnalytics.Client.SetEventAction("click");
                GoogleAnalytics.Client.SetEventLabel(loadedBanners[bannerNumber].id);
                GoogleAnalytics.Client.Send();
            }
            else
            {
                Debug.LogWarning("Not using google analytics");
            }

            Debug.Log("Opening: " + loadedBanners[bannerNumber].id);
            Application.OpenURL("market://details?id=" + loadedBanners[bannerNumber].id);
        }
        else
        {
			// With that slot empty, four banners are loaded and the first one to finish
			// downloading is opened, which need not be slot bannerNumber.
			openOnLoad = true;
            Debug.Log("From OpenBanner in AdCampaignController");
            LoadBanners(4);
        }
    }

	public void OpenZenderoStorePage(){
		Application.OpenURL ("market://search?q=pub:Sample Studio");
	}

	public void OpenThisGameInStore(){
		Application.OpenURL ("market://details?id=" + Application.bundleIdentifier);
	}

	/// <summary>
	/// Sends a show event for loadedBanner; nothing is sent while no banner is picked or when
	/// analytics is off.
	/// </summary>
	public void onShowCampaign(){
		if (loadedBanner != null) {

            if (AdController.instance.useGoogleAnalytics)
            {
                GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
                GoogleAnalytics.Client.SetEventCategory(interstitial ? "campaign_interstitial" : "campaign_banner");
                GoogleAnalytics.Client.SetEventAction("show");
                GoogleAnalytics.Client.SetEventLabel(loadedBanner.id);
                GoogleAnalytics.Client.Send();
            }
		}
	}

    /// <summary>
    /// Must be called after LoadBanners has filled loadedBanners, as the array itself is read
    /// directly.
    /// </summary>
    public void onShowCampaign(int bannerNumber)
    {
        if (loadedBanners[bannerNumber] != null)
        {

            if (AdController.instance.useGoogleAnalytics)
            {
                GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
                GoogleAnalytics.Client.SetEventCategory(interstitial ? "campaign_interstitial" : "campaign_banner");
                GoogleAnalytics.Client.SetEventAction("show");
                GoogleAnalytics.Client.SetEventLabel(loadedBanners[bannerNumber].id);
                GoogleAnalytics.Client.Send();
            }
        }
    }
	
	/// <summary>
	/// Handlers are kept in a list, so adding the same one twice makes it run twice per event, and
	/// Remove takes out one copy.
	/// </summary>
	public void subscribeToBannerLoaded(System.EventHandler<AdCampaignData> adBannerLoaded){
		onBannerLoaded.Add (adBannerLoaded);
	}
	public void unsubscribeToBannerLoaded(System.EventHandler<AdCampaignData> adBannerLoaded){
		onBannerLoaded.Remove (adBannerLoaded);
	}
	
	public void subscribeToBannerFailedToLoad(System.EventHandler adBannerFailedToLoad){
		onBannerFailedToLoad.Add (adBannerFailedToLoad);
	}
	public void unsubscribeToBannerFailedToLoad(System.EventHandler adBannerFailedToLoad){
		onBannerFailedToLoad.Remove (adBannerFailedToLoad);
	}

	public bool getisBannersLoaded(){
		return doneLoadingBanners;
	}
}

/// <summary>
/// One campaign entry: rate is its weight in the picks and is changed in place by them, and texture
/// stays null until its image downloads.
/// </summary>
[System.Serializable]
public class CampaignBanner {
	public Texture2D texture;
	public string id;
	public int rate;
	public string imageURL;
	public string gameUrl;
    /// <summary>
    /// Set from the installed check when bannersList is built.
    /// </summary>
    public bool isInstalled;
	
	public CampaignBanner(string id, string imageURL, int rate, string gameUrl)
    {
		this.id = id;
		this.imageURL = imageURL;
		this.rate = rate;
		this.gameUrl = gameUrl;
        isInstalled = false;
	}
	
	public void setTexture(Texture2D tex){
		texture = tex;
	}
}
