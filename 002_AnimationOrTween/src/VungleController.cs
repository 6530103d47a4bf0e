/*
 * Adapts the Vungle SDK to the IAdNetwork interface, mainly for reward videos. init registers one
 * persistent instance and hooks the SDK's end and view callbacks, turning them into this class's
 * events; a later instance destroys its own game object instead. cacheRewardVideo restarts a
 * polling coroutine that raises onAdLoaded or onAdFailedToLoad, and the show methods ask the SDK
 * to play an ad. Banner calls do nothing, and interstitials are offered only when
 * showNonIncentivizedAdsOnInterstitial is set.
 */
using UnityEngine;
using System.Collections;

public class VungleController : MonoBehaviour, IAdNetwork {
	public static VungleController instance;
	public bool showNonIncentivizedAdsOnInterstitial = false;
	public string iOSID = "YOUR_VUNGLE_IOS_APP_ID";
	public string androidID = "YOUR_VUNGLE_ANDROID_APP_ID";
	public float adTestInterval = 0.5f;
	public float adLoadTimemout = 3f;
	private IEnumerator testRoutine;

	public event System.EventHandler<AdEventParams> onAdLoaded;
	public event System.EventHandler<AdEventParams> onAdFailedToLoad;
	public event System.EventHandler<AdEventParams> adDoneShowing;
	public event System.EventHandler<RewardVidData> rewardVidDone;

	public void init() {
		if(instance != null) {
			Destroy(gameObject);
		}
		else {
			instance = this;
			DontDestroyOnLoad(gameObject);
			Vungle.init(androidID, iOSID);
			Vungle.onAdEndedEvent += onAdEnded;
			Vungle.onAdViewedEvent += onAdViewed;
		}
	}

	IEnumerator testIfFailed() {
		float time = 0;
		float totalTime = 0;
		// Runs once per frame until the summed frame time passes adLoadTimemout; with the default
		// 3 seconds at 60 frames per second that is about 180 frames.
		while(totalTime <= adLoadTimemout) {
			time += Time.deltaTime;
			totalTime += Time.deltaTime;
			if(adTestInterval > time) {
				time = 0f;
				if(Vungle.isAdvertAvailable()) {
					if(onAdLoaded != null) {
						onAdLoaded(this, new AdEventParams(AdController.TypeOfAd.RewardVideo));
					}
					yield break;
				}
			}
			yield return null;
		}
		// When the loop ends without returning early, one final availability check decides between
		// exactly one loaded or failed event.
		if(Vungle.isAdvertAvailable()) {
			if(onAdLoaded != null) {
				onAdLoaded(this, new AdEventParams(AdController.TypeOfAd.RewardVideo));
			}
		}
		else {
			if(onAdFailedToLoad != null) {
				onAdFailedToLoad(this, new AdEventParams(AdController.TypeOfAd.RewardVideo));
			}
		}
	}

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
		// Stopping the previous coroutine keeps a single poll running, so repeated calls do not
		// raise duplicate load events.
		if(testRoutine != null) {
			StopCoroutine(testRoutine);
		}
		testRoutine = testIfFailed();
		StartCoroutine(testRoutine);
	}

	public void showRewardVideo() {
		Vungle.playAd(true, string.Empty);
	}

	public void cacheInterstitial() {
		//Intentionally blank
	}

	public void showInterstitial() {
		Vungle.playAd(false, string.Empty);
	}

	private void onAdEnded() {
		if(adDoneShowing != null) {
			adDoneShowing(this, new AdEventParams(AdController.TypeOfAd.RewardVideo));
		}
	}

	private void onAdViewed(double timeWatched, double totalDuration) {
		// The reward is raised only when the viewed time reaches the full duration; a video left
		// before its end raises nothing.
		if(timeWatched >= totalDuration && rewardVidDone != null) {
			rewardVidDone(this, new RewardVidData(string.Empty));
		}
	}

	public string getName() {
		return "vungle";
	}

	public bool hasVideoAd() {
		return true;
	}

	public bool hasInterstitialAd() {
		return showNonIncentivizedAdsOnInterstitial;
	}

	public bool hasBannerAd() {
		return false;
	}
}
