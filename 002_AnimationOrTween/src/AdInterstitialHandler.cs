using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdInterstitialHandler : MonoBehaviour {

	AdController adController;
    bool noAd = false;

	public bool dontDestroyOnLoad = false;

	private bool alreadySubed = false;

	public static AdInterstitialHandler instance;

	public List<Message> executeOnDone= new List<Message>();

	private bool loadCalled = false;

	/// <summary>
	/// With dontDestroyOnLoad the first instance survives scene loads and later copies destroy
	/// themselves; otherwise each new instance replaces the static reference.
	/// </summary>
	private void Awake(){
		if (dontDestroyOnLoad) {
			if(instance != null){
				Destroy(gameObject);
				return;
			}
			DontDestroyOnLoad(gameObject);
		}
		instance = this;
	}

	private IEnumerator Start(){
		adController = AdController.instance;

		while (!adController.isReady) {
			yield return null;
		}
		// Waits 0.1 seconds before requesting when an interstitial is already loaded.
		if (!dontDestroyOnLoad && adController.isAdLoaded (AdController.TypeOfAd.Iterstitial)) {
			yield return new WaitForSeconds(.1f);
		}
		if (!alreadySubed) {
			alreadySubed = true;
			adController.subscribeToAdDoneEvent (onAdDone);
            adController.subscribeToNoAdAvailableEvent(onNoAd);
		}
		// loadCalled blocks a second load request until the next show clears it.
		if (!loadCalled) {
			loadCalled = true;
			adController.loadInterstitial();
		}
	}

	/// <summary>
	/// With no ad or a system not ready, the done actions run at once so the game flow still
	/// continues. After a no-ad answer a new load is asked for, so a later show may play one.
	/// </summary>
	public void showInterstitial(){
        if (noAd || !adController.isReady)
        {
            Debug.Log("No ad");
            Message.Execute(executeOnDone, true);
            if (noAd)
            {
                noAd = false;
                adController.loadInterstitial();
            }
            return;
        }
		adController.showInterstitial ();
		// Cleared so the next done event may preload another interstitial.
		loadCalled = false;
	}

	/// <summary>
	/// Only interstitial events count here; after running the done actions it preloads the next ad.
	/// </summary>
	private void onAdDone(object sender, AdEventParams adEvent){
		if (adEvent.adEvent == AdController.TypeOfAd.Iterstitial) {
			Message.Execute(executeOnDone, true);
			if(!loadCalled){
				loadCalled = true;
				adController.loadInterstitial();
			}
		}
	}

    /// <summary>
    /// noAd holds until the next show, which goes straight to the done actions and loads again.
    /// </summary>
    private void onNoAd(object sender, AdEventParams adEvent)
    {
        if (adEvent.adEvent == AdController.TypeOfAd.Iterstitial)
        {
            noAd = true;
        }
    }

	/// <summary>
	/// Persistent instances keep their subscriptions for the life of the app.
	/// </summary>
	private void OnDestroy(){
		if (!dontDestroyOnLoad) {
			adController.unsubscribeFromAdDoneEvent (onAdDone);
            adController.unsubscribeFromNoAdAvailableEvent(onNoAd);
		}
	}
}
