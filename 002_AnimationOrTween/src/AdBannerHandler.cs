/*
 * Waits each frame until the shared ad controller reports ready, has it load a banner, then shows
 * it when showOnStart is set.
 */
using UnityEngine;
using System.Collections;

public class AdBannerHandler : MonoBehaviour {

	AdController adController;

	public bool showOnStart = true;

	public IEnumerator Start(){
		adController = AdController.instance;
		while (!adController.isReady) {
			yield return null;
		}
		adController.loadBanner ();

		if (showOnStart) {
			showAdBanner();
		}
	}

	public void showAdBanner(){
		adController.showBanner ();
	}
}
