/*
 * Implements an interstitial ad network on top of the sibling AdCampaignController, drawing the
 * banner as sprites in front of a dedicated camera. init subscribes to the campaign's load and
 * fail callbacks, starts loading campaign information and builds an orthographic camera that
 * renders only defaultLayer. cacheInterstitial and showInterstitial ask the campaign to load a
 * banner; onAdLoadedCampaign stores the texture and, if a show was requested before loading
 * finished, displays it. displayInterstitial deactivates every UI GraphicRaycaster object and
 * builds the banner, dim, frame and close objects; their destruction calls adClosed, which
 * reactivates the raycasters and raises adDoneShowing. isShown ties these steps together.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AdCampaignController))]
public class ZendeRoController : MonoBehaviour, IAdNetwork {
	private AdCampaignController adCampaign;
	private bool isLoaded = false;
	private bool requestOnLoad = false;
	private bool isShown = false;
	public Sprite frame;
	public Sprite close;
	public Sprite dim;
	private Texture2D loadedBanner;
	private GameObject _adCamera;
	private GameObject _interstitialObject;
	public int defaultLayer = 30;
	private UnityEngine.UI.GraphicRaycaster[] graphicsRaycasters;

	public void cacheBanner() {
		//Intentionally blank
	}

	public void showBanner() {
		//Intentionally blank
	}

	public void hideBanner() {
		//Intentionally blank
	}

	public void cacheRewardVideo() {
		//Intentionally blank
	}

	public void showRewardVideo() {
		//Intentionally blank
	}

	public void cacheInterstitial() {
		// Without a campaign controller, a request fails at once through onAdFailedToLoad instead
		// of loading.
		if(adCampaign == null) {
			if(onAdFailedToLoad != null) {
				onAdFailedToLoad(this, new AdEventParams(AdController.TypeOfAd.Iterstitial));
			}
			return;
		}
		
		adCampaign.loadBanner();
	}

	public void showInterstitial() {
		// If no banner has loaded yet, requestOnLoad makes onAdLoadedCampaign display it as soon
		// as loading succeeds.
		if(isLoaded) {
			displayInterstitial();
			requestOnLoad = false;
		}
		else {
			requestOnLoad = true;
			adCampaign.loadBanner();
		}
	}

	public bool hasVideoAd() {
		return false;
	}

	public bool hasInterstitialAd() {
		return true;
	}

	public bool hasBannerAd() {
		return false;
	}

	public void init() {
		adCampaign = GetComponent<AdCampaignController>();
		if(adCampaign != null) {
			adCampaign.subscribeToBannerFailedToLoad(onAdFailedToLoadCampaign);
			adCampaign.subscribeToBannerLoaded(onAdLoadedCampaign);
			StartCoroutine(initInterstitialCampaign());

			// The ad objects are parented to this camera at local depths between 0.1 and 0.3,
			// inside its 0 to 1 clip range.
			_adCamera = new GameObject("_adCamera");
			_adCamera.transform.position = new Vector3(500, 500, 500);
			_adCamera.transform.parent = transform;
			Camera cam = _adCamera.AddComponent<Camera>();
			// Renders only the ad layer, with default 30 giving the mask 1 << 30; depth 100 and a
			// depth-only clear draw it after lower-depth cameras without erasing their image.
			cam.cullingMask = 1 << defaultLayer;
			cam.orthographic = true;
			cam.orthographicSize = 2.5f;
			cam.farClipPlane = 1;
			cam.nearClipPlane = 0;
			cam.depth = 100;
			cam.clearFlags = CameraClearFlags.Depth;
		}
	}

	private IEnumerator initInterstitialCampaign() {
		yield return StartCoroutine(adCampaign.loadAdInformation());
	}

	public string getName() {
		return "zendero";
	}

	public event System.EventHandler<AdEventParams> onAdLoaded;
	public event System.EventHandler<AdEventParams> onAdFailedToLoad;
	public event System.EventHandler<AdEventParams> adDoneShowing;
	public event System.EventHandler<RewardVidData> rewardVidDone;

	private void onAdLoadedCampaign(object sender, AdCampaignData adCampaignData) {
		if(onAdLoaded != null) {
			onAdLoaded(this, new AdEventParams(AdController.TypeOfAd.Iterstitial));
		}
		isLoaded = true;

		// A replaced texture is destroyed unless it is on screen. The same texture delivered again
		// is kept, because it is the one about to be shown.
		if(loadedBanner != null && loadedBanner != adCampaignData.texture && !isShown) {
			Destroy(loadedBanner);
		}
		loadedBanner = adCampaignData.texture;

		// A pending show from showInterstitial is served now, and cleared first so it runs only
		// once.
		if(requestOnLoad) {
			requestOnLoad = false;
			displayInterstitial();
		}

	}

	private void onAdFailedToLoadCampaign(object sender, System.EventArgs arg) {
		if(onAdFailedToLoad != null) {
			onAdFailedToLoad(this, new AdEventParams(AdController.TypeOfAd.Iterstitial));
		}
	}

	private void displayInterstitial() {
		// One interstitial at a time: a second would hide the raycasters the first keeps.
		if(isShown) {
			return;
		}

		// The deactivated objects are kept so adClosed can reactivate exactly these; whole game
		// objects are switched off, so the UI under them hides as well as its input.
		graphicsRaycasters = FindObjectsOfType<UnityEngine.UI.GraphicRaycaster>();
		for(int i = 0; i < graphicsRaycasters.Length; i++) {
			graphicsRaycasters[i].gameObject.SetActive(false);
		}

		_interstitialObject = new GameObject("_interstitial");
		SpriteRenderer sr = _interstitialObject.AddComponent<SpriteRenderer>();

		// The sprite spans the whole texture with a centred pivot, so its bounds are centred on
		// the interstitial object.
		sr.sprite = Sprite.Create(loadedBanner, new Rect(0, 0, loadedBanner.width, loadedBanner.height), Vector2.one / 2);
		sr.sortingOrder = 5;
		_interstitialObject.AddComponent<AdCampaignInterstitial>().init(adCampaign, this);
		_interstitialObject.AddComponent<BoxCollider2D>();

		_interstitialObject.layer = defaultLayer;
		_interstitialObject.transform.parent = _adCamera.transform;
		_interstitialObject.transform.localPosition = new Vector3(0, 0, 0.2f);

		Bounds banner_bounds = sr.sprite.bounds;

		GameObject dimObject = new GameObject("dim");
		dimObject.transform.parent = _interstitialObject.transform;
		// The dim sprite is scaled 50 times to spread around the banner, and its collider lets a
		// click on it close the ad through CloseSneakyInterstitial.
		dimObject.transform.localScale = new Vector3(50, 50, 1);
		dimObject.transform.localPosition = new Vector3(0, 0, 0.1f);
		sr = dimObject.AddComponent<SpriteRenderer>();
		sr.sprite = dim;
		sr.sortingOrder = 2;
		dimObject.AddComponent<BoxCollider2D>();
		dimObject.layer = defaultLayer;
		dimObject.AddComponent<CloseSneakyInterstitial>();

		GameObject frameObject = new GameObject("frame");
		frameObject.transform.parent = _interstitialObject.transform;
		frameObject.transform.localPosition = Vector3.zero;
		sr = frameObject.AddComponent<SpriteRenderer>();
		sr.sprite = frame;
		sr.sortingOrder = 3;

		Bounds frame_bounds = frame.bounds;
		// The frame is scaled to the banner plus a margin: a 4-unit-wide banner on a 2-unit frame
		// gives x scale 4/2 + 0.5 = 2.5, so the frame is 5 units, one wider than the banner.
		frameObject.transform.localScale = new Vector3(banner_bounds.size.x / frame_bounds.size.x + 0.5f, banner_bounds.size.y / frame_bounds.size.y + 0.5f, 1);
		frameObject.layer = defaultLayer;

		GameObject closeObject = new GameObject("close");
		closeObject.transform.parent = _interstitialObject.transform;
		sr = closeObject.AddComponent<SpriteRenderer>();
		sr.sprite = close;
		sr.sortingOrder = 6;

		// The close button sits on the banner's top-right corner, 0.1 units nearer the camera than
		// the banner.
		closeObject.transform.position = new Vector3(_interstitialObject.transform.position.x + banner_bounds.extents.x, _interstitialObject.transform.position.y + banner_bounds.extents.y, _interstitialObject.transform.position.z - 0.1f);
		closeObject.AddComponent<BoxCollider2D>();
		closeObject.AddComponent<CloseSneakyInterstitial>();
		closeObject.layer = defaultLayer;

		// isShown is set only after every object is built, and the campaign is then notified
		// through onShowCampaign.
		isShown = true;

		adCampaign.onShowCampaign();
	}

	/// <summary>
	/// While an ad is shown, raycasters in a newly loaded scene are deactivated too, and the stored
	/// array is replaced by them, so adClosed reactivates that set.
	/// </summary>
	void OnLevelWasLoaded(int level) {
		if(isShown) {
			graphicsRaycasters = FindObjectsOfType<UnityEngine.UI.GraphicRaycaster>();
			for(int i = 0; i < graphicsRaycasters.Length; i++) {
				graphicsRaycasters[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Called from the interstitial's OnDestroy, so any way the ad objects are destroyed ends here.
	/// </summary>
	public void adClosed() {
		isShown = false;

		for(int i = 0; i < graphicsRaycasters.Length; i++) {
			graphicsRaycasters[i].gameObject.SetActive(true);
		}

		if(adDoneShowing != null) {
			adDoneShowing(this, new AdEventParams(AdController.TypeOfAd.Iterstitial));
		}
	}
}
