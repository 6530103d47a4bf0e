/*
 * Starts a mobile interstitial ad through GoogleMobileAd when showInterstitial is called.
 */
using UnityEngine;

public class ShowAdMobInterstitial : MonoBehaviour {

	public void showInterstitial(){
		GoogleMobileAd.StartInterstitialAd ();
	}
}
