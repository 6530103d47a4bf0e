/*
 * Shows a cross-promotion banner on this object when the current scene's ad rules allow it. Start
 * takes the controllers from the "MobileAd" object and starts ProcessAd, which waits for the ad
 * settings and then calls initAD. When isSpawnable approves, the banner shows the default texture
 * at once, while setSprite waits for getBanners to choose a banner and then downloads its image. A
 * "showed" report is posted alongside. Clicking the banner posts a "clicked" report, then launches
 * the promoted app if it is installed or else opens its store page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AddFetcher : MonoBehaviour {

	/// <summary>
	/// Index into loadedBanners of the banner being shown. Start caps it at 2, and getBanners later
	/// overwrites it with its own choice.
	/// </summary>
	public int NthBannerToDisplay { get; set; }

	public string GameId { get; set; }

	public Texture2D DefaultAdTexture { get; set; }

	public int StartPoppingAfterNo { get; set; }

	[SerializeField]
	public bool IsNativeSize { get; set; }

    public bool useAPIRates { get; set; }

    public int startPoppingAfterNo { get; set; }


    private AdCampaignController adCampaignController;
    private AdController adController;
    private CampaignBanner[] loadedBanners;

    private string imgurl;
    private string gameurl;
    private GameObject closer;
    public Texture2D defaultAdTexture;
    private List<CrossPromoAds> crossPromoSettings;
    bool bannerAppInstalled = false;
    string bannerBundleID;
    /// <summary>
    /// Objects hidden once a downloaded banner appears. Start adds the MoneyCounter object, so this
    /// list must already exist before Start runs.
    /// </summary>
    public List<GameObject> gameObjectsToDisaleOnAdShow;

    // Use this for initialization
    void Start () {
        GameObject MoneyObject = FindObjectOfType<MoneyCounter>().gameObject;
        gameObjectsToDisaleOnAdShow.Add(MoneyObject);
        crossPromoSettings = new List<CrossPromoAds>();

        
        GameObject MobileAd = GameObject.Find("MobileAd");
        adCampaignController = MobileAd.GetComponent<AdCampaignController>();
        adController = MobileAd.GetComponent<AdController>();
        // Three banners are requested only on the first show; later instances reuse what the
        // controller already holds.
        if (adController.IsFirstShow)
        {
            adCampaignController.LoadBanners(3);
        }

        if (NthBannerToDisplay > 2)
        {
            NthBannerToDisplay = 2;
        }

        StartCoroutine(ProcessAd());

    }

    void initAD()
    {
        if (isSpawnable())
        {
            displayBanner();

            string server = "http://ads.promo-server.example/api/v1/update_showed";
            StartCoroutine(UpdateAdStatus(server));

        }
        

    }

    public CampaignBanner getLoadedBanner()
    {
        return loadedBanners[NthBannerToDisplay];
    }

    IEnumerator ProcessAd()
    {
        // Polls every 0.1 s, so the settings copied below are complete before initAD runs.
        while(!adController.IsDoneFetching)
            yield return new WaitForSeconds(0.1f);

        foreach(CrossPromoAds ad in adController.CrossPromoAds)
        {
            crossPromoSettings.Add(ad);
        }

        initAD();
    }

    // Update is called once per frame
    void Update () {
    }
     
    bool isSpawnable()
    {

        adController.getTimeSpent();
        string currentScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        foreach (CrossPromoAds a in crossPromoSettings)
        {

            foreach (ScreenAdds screen in a.ads)
            {
                if (currentScene == screen.Scene_name)
                {
                    // GetInt returns 0 for a missing key. Example: with Session_number 3 and 2
                    // launches, this fails and the banner is not shown. On success both timers
                    // restart, so the next show waits Show_seconds.
                    if (PlayerPrefs.GetInt("AppLaunchedTimes")>= (screen.Session_number) && screen.canShow())
                    {

                        adController.TimeSpent = 0;
                        screen.resetTimer();
                        return true;
                    }
                    else
                        break;
                }
            }

        }
        return false;
    }

    private void displayBanner()
    {
        // The default texture goes in at once; setSprite replaces it only if its download
        // succeeds.
        StartCoroutine(setSprite());
        gameObject.GetComponent<SpriteRenderer>().sprite = ToSprite(defaultAdTexture);
    }

    IEnumerator getBanners() {
        bannerAppInstalled = false;
        while (!adCampaignController.getisBannersLoaded()) {
            yield return new WaitForSeconds(0.1f);
        }
        loadedBanners = adCampaignController.getBanners();

        for (int i = 0; i < loadedBanners.Length; i++) {
            if (loadedBanners[i] == null) {
                Debug.Log("adFetcher - loaded banners: " + i + "th banner is null");
            }
            else {
                Debug.Log("adFetcher - loaded banners: " + i + " banner: " + loadedBanners[i].id);
            }
        }

        // Stays true only if every banner is non-null and installed. A null entry stops the scan,
        // leaving the last index chosen before it, or 0.
        bool onlyInstalled = true;
        int thisApp = -1;

        NthBannerToDisplay = 0;

        for (int i = 0; i < loadedBanners.Length; i++) {
            if (loadedBanners[i] == null) {
                onlyInstalled = false;
                break;
            }

            // The first banner whose app is not installed wins outright.
            if (!loadedBanners[i].isInstalled) {
                NthBannerToDisplay = i;
                onlyInstalled = false;
                break;
            }

            // Among installed banners, the last one that is not this app is kept as the fallback.
            if (Application.bundleIdentifier != loadedBanners[i].id) {
                NthBannerToDisplay = i;
            }
            else {
                thisApp = i;
            }
        }


        if (onlyInstalled) {

            // This app is swapped to the end so the exclusive upper bound leaves it out. Example:
            // with 3 banners and thisApp at 0, entries 0 and 2 swap and Range(0, 2) picks 0 or 1.
            if (thisApp >= 0) {
                CampaignBanner temp = loadedBanners[loadedBanners.Length - 1];
                loadedBanners[loadedBanners.Length - 1] = loadedBanners[thisApp];
                loadedBanners[thisApp] = temp;
                NthBannerToDisplay = UnityEngine.Random.Range(0, loadedBanners.Length - 1);
            }
            else {
                NthBannerToDisplay = UnityEngine.Random.Range(0, loadedBanners.Length);
            }
        }

        // Spaces are percent-encoded so the image URL stays valid for the download.
        imgurl = loadedBanners[NthBannerToDisplay].imageURL.Replace(" ", "%20");
        if (loadedBanners[NthBannerToDisplay].isInstalled)
        {
            bannerAppInstalled = true;
        }

        // gameUrl serves both as the package name for launching and as the store id.
        bannerBundleID = loadedBanners[NthBannerToDisplay].gameUrl;
        gameurl = "market://details?id=" + bannerBundleID;
    }

    IEnumerator setSprite()
    {
        yield return StartCoroutine(getBanners());

        WWW www = new WWW(imgurl);
        yield return www;

        // On a download error the default sprite remains, the collider stays as it was, and no
        // objects are hidden.
        if (!string.IsNullOrEmpty(www.error))
        {
            yield break;
        }

        SpriteRenderer image = this.gameObject.GetComponent<SpriteRenderer>();


        Debug.Log("setSprite - www.url: " + www.url);


        image.sprite = ToSprite(www.texture);
        image.color = new Color(255, 255, 255, 255);
        this.gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 255);
        this.gameObject.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 255);
        // Enabling the collider is what lets OnMouseDown fire, so clicks work only after a real
        // image has loaded.
        this.GetComponent<BoxCollider2D>().enabled = true;

        changeGameObjectsState(false);

    }

    public void RedirectToUrl()
    {
        Application.OpenURL(gameurl);
    }

    /// <summary>
    /// The click is reported first. An installed app is launched through the Android package
    /// manager; otherwise, or if there is no launch intent, the store page opens.
    /// </summary>
    void OnMouseDown()
    {
        string server = "http://ads.promo-server.example/api/v1/update_clicked";
        StartCoroutine(UpdateAdStatus(server));
        if (bannerAppInstalled)
        {
            Debug.Log("banner clicked - app is installed");
            Debug.Log("banner clicked - app bundle: " + bannerBundleID);
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject ca = jc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
            AndroidJavaObject launchIntent = null;
            try
            {
                // An exception here leaves launchIntent null, which falls through to the store
                // page.
                launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bannerBundleID);
            }
            catch (Exception e)
            {
                Debug.Log("banner clicked - app launch did not work. Exception: " + e.Message);
            }
            if (launchIntent != null)
            {
                ca.Call("startActivity", launchIntent);
                launchIntent.Dispose();
            }
            else
            {
                RedirectToUrl();
            }
            // The Java references are released on both branches.
            jc.Dispose();
            ca.Dispose();
            packageManager.Dispose();
            
        }
        else
        {
            Debug.Log("banner clicked - app not installed. URL: " + gameurl);
            RedirectToUrl();
        }
    }

    /// <summary>
    /// Posts the current banner's url and the campaign name once getBanners has set the banners;
    /// the response is not read.
    /// </summary>
    public IEnumerator UpdateAdStatus(string request)
    {
        // Waits until getBanners has assigned loadedBanners, because the reported url comes from
        // the chosen banner.
        while (loadedBanners == null)
            yield return new WaitForSeconds(0.1f);

        WWWForm form = new WWWForm();
        CampaignBanner banner = this.getLoadedBanner();
        String campaing_name = GameObject.Find("MobileAd").GetComponent<AdCampaignController>().Name;
        
        
        
        form.AddField("url", banner.gameUrl);
        form.AddField("campaign_name", campaing_name);
        Dictionary<string, string> headers = form.headers;
        byte[] rawData = form.data;
        WWW www = new WWW(request, rawData, headers);
        yield return www;

    }

    /// <summary>
    /// Covers the whole texture with a centred pivot; a null texture gives a null sprite.
    /// </summary>
    public static Sprite ToSprite(Texture2D texture)
    {
        if (texture != null)
        {
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }

        return null;
    }

    public void changeGameObjectsState(bool newState){
        foreach(GameObject go in gameObjectsToDisaleOnAdShow){
            go.SetActive(newState);
        }
    }
}
