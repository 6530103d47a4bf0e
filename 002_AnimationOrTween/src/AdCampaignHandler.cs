using UnityEngine;
using System.Collections;

public class AdCampaignHandler : MonoBehaviour {

	AdController adController;
	AdCampaignController adCampaignController;

	public SpriteRenderer image;

	bool alreadySubbed = false;

	public bool loadOnStart = true;
	public bool dontShowOnFirstStart = true;

	public IEnumerator Start(){
		adController = AdController.instance;
		// Fewer than two launches ends the coroutine here, so nothing is subscribed or loaded on a
		// first run.
		if(dontShowOnFirstStart && adController.getNumberOfAppLaunches() < 2)
			yield break;

		while (!adController.isReady) {
			yield return null;
		}
		adCampaignController = adController.getAdCampaignController ();

		// The flag keeps the same handlers from being added twice to the controller's lists.
		if (!alreadySubbed) {
			adCampaignController.subscribeToBannerLoaded (bannerLoaded);
			adCampaignController.subscribeToBannerFailedToLoad (bannerFailedToLoad);
			alreadySubbed = true;
		}

		if (loadOnStart) {
			loadAdCampaign ();		
		}
	}

	public void loadAdCampaign(){
		adCampaignController.loadBanner ();
	}

	/// <summary>
	/// Reports the show, then wraps the downloaded texture in a sprite pivoted at its centre and
	/// shows the image again if a failed load had hidden it.
	/// </summary>
	public void bannerLoaded(object sender, AdCampaignData texData){
		try{
			adCampaignController.onShowCampaign();

			Sprite loadedImage = Sprite.Create(texData.texture, new Rect (0, 0, texData.texture.width, texData.texture.height), Vector2.one / 2);
			image.sprite = loadedImage;
			image.gameObject.SetActive(true);
		}
		catch{
			// If anything above throws, this handler stops listening for later banner loads.
			adCampaignController.unsubscribeToBannerLoaded(bannerLoaded);
		}
	}

	/// <summary>
	/// The campaign image is hidden when no banner could be loaded or shown.
	/// </summary>
	public void bannerFailedToLoad(object sender, System.EventArgs arg){
		try{
			image.gameObject.SetActive(false);
		}
		catch{
			adCampaignController.unsubscribeToBannerFailedToLoad(bannerFailedToLoad);
		}
	}

	/// <summary>
	/// Only a handler that subscribed in Start has handlers to take back.
	/// </summary>
	public void OnDestroy(){
		if (alreadySubbed) {
			adCampaignController.unsubscribeToBannerLoaded (bannerLoaded);
			adCampaignController.unsubscribeToBannerFailedToLoad (bannerFailedToLoad);
		}
	}
}
