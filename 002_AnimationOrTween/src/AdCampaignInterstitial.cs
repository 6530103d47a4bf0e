/*
 * Makes the shown banner clickable: a click opens the campaign banner and destroys this object,
 * and any destruction tells the controller the ad closed.
 */
using UnityEngine;

public class AdCampaignInterstitial : MonoBehaviour {
	private AdCampaignController adCampaign;
	private ZendeRoController sneakyController;

	public void init(AdCampaignController adCampaign, ZendeRoController sneakyController) {
		this.adCampaign = adCampaign;
		this.sneakyController = sneakyController;
	}

	public void OnMouseDown() {
		adCampaign.openBanner();
		Destroy(gameObject);
	}

	void OnDestroy() {
		sneakyController.adClosed();
	}
}
