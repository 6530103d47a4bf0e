using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdRewardVideoHandler : MonoBehaviour {
	
	AdController adController;
    bool noAd = false;
	
	public bool dontDestroyOnLoad = false;
	
	private bool alreadySubed = false;

    private bool adRequested = false;
	
	public static AdRewardVideoHandler instance;
	
	public List<Message> executeOnReward= new List<Message>();
    public List<Message> executeOnDone = new List<Message>();
    public List<Message> executeOnNoAd = new List<Message>();
	
	private bool loadCalled = false;
	
	/// <summary>
	/// With dontDestroyOnLoad the first instance persists and later copies destroy themselves;
	/// otherwise the newest instance becomes the static reference.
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
		// Waits 0.1 seconds before requesting when a reward video is already loaded.
		if (!dontDestroyOnLoad && adController.isAdLoaded (AdController.TypeOfAd.RewardVideo)) {
			yield return new WaitForSeconds(.1f);
		}
		if (!loadCalled) {
			loadCalled = true;
			adController.loadRewardVid();
		}
		if (!alreadySubed) {
			alreadySubed = true;
			adController.subscribeToAdDoneEvent (onAdDone);
            adController.subscribeToNoAdAvailableEvent(onNoAd);
            adController.subscribeToRewardDoneEvent(onRewardVidDone);
		}
	}
	
	public void showRewardVid(){
		// With no ad or a system not ready, the no-ad actions run at once instead of the video;
		// after a no-ad answer a new load is asked for, so a later show may play one.
		if (noAd || !adController.isReady)
        {
            Debug.Log("No ad");
            Message.Execute(executeOnNoAd, true);
            if (noAd)
            {
                noAd = false;
                adController.loadRewardVid();
            }
            return;
        }
        Debug.Log("Load ad");
        // Marks that the player asked for a video, so a later no-ad event can answer that request.
        adRequested = true;
		adController.showRewardVid ();
		loadCalled = false;
	}
	
	/// <summary>
	/// Runs the done actions for reward videos only, then preloads the next one once.
	/// </summary>
	private void onAdDone(object sender, AdEventParams adEvent){
		if (adEvent.adEvent == AdController.TypeOfAd.RewardVideo) {
            Debug.Log("reward ad done");
            Message.Execute(executeOnDone, true);
            adRequested = false;
			if(!loadCalled){
				loadCalled = true;
				adController.loadRewardVid();
			}
		}
    }

    /// <summary>
    /// The no-ad actions run only while a show is pending, so a failed preload alone triggers
    /// nothing; noAd stays set until the next show.
    /// </summary>
    private void onNoAd(object sender, AdEventParams adEvent)
    {
        if (adEvent.adEvent == AdController.TypeOfAd.RewardVideo)
        {
            noAd = true;
            if (adRequested)
            {
                Debug.Log("No ad");
                Message.Execute(executeOnNoAd, true);
            }
            adRequested = false;
        }
    }

    /// <summary>
    /// Runs for any reward event without checking the ad type.
    /// </summary>
    private void onRewardVidDone(object sender, RewardVidData rewData)
    {
        Message.Execute(executeOnReward, true);
        adRequested = false;
    }
	
	private void OnDestroy(){
		if (!dontDestroyOnLoad) {
			adController.unsubscribeFromAdDoneEvent (onAdDone);
            adController.unsubscribeFromNoAdAvailableEvent(onNoAd);
            adController.unsubscribeFromRewardDoneEvent(onRewardVidDone);
		}
	}
}
