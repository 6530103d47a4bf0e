/*
 * Loads and shows a banner and preloads an interstitial at start, so ShowInterstitial can display
 * it later.
 */
using UnityEngine;

public class AdsController : MonoBehaviour
{
	private AdController ac;

	private void Start()
	{
		ac = AdController.instance;
		ac.loadBanner();
		ac.showBanner();
		ac.loadInterstitial();
	}

	public void ShowInterstitial()
	{
		ac.showInterstitial();
	}
}
