/*
 * Passes load and show calls to the assigned controller's cache and show methods.
 */
using UnityEngine;

public class ShowZenderoInterstitial : MonoBehaviour {

	public ZendeRoController sneaky;

	public void loadAd(){
		sneaky.cacheInterstitial ();
	}

	public void showAd(){
		sneaky.showInterstitial ();	
	}
}
