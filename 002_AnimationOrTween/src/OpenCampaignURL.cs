/*
 * On click or openURL, asks the ad controller's campaign controller to open its banner, fetching
 * that controller again if unset.
 */
using UnityEngine;

public class OpenCampaignURL : MonoBehaviour {

	private AdCampaignController adCampaign;

	void Start(){
		adCampaign = AdController.instance.getAdCampaignController ();
	}

	public void openURL(){
		if (adCampaign == null) {
			adCampaign = AdController.instance.getAdCampaignController ();		
		}
		adCampaign.openBanner ();
	}

	void OnMouseDown(){
		openURL ();
	}
}
