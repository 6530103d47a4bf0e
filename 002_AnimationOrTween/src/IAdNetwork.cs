/*
 * Contract for an ad network: init, paired cache and show methods for banners, reward videos and
 * interstitials, and has-queries for readiness. It also raises load, failure and completion
 * events.
 */
using UnityEngine;
using System;

public interface IAdNetwork
{

	/**
   * Must implement methods.
   */
	void cacheBanner();
	void showBanner();
	void hideBanner();

	void cacheRewardVideo();
	void showRewardVideo();

	void cacheInterstitial();
	void showInterstitial();

	bool hasVideoAd();
	bool hasInterstitialAd();
	bool hasBannerAd();

	void init();

	string getName();

	/**
   * Events
   */
	event EventHandler<AdEventParams> onAdLoaded;
	event EventHandler<AdEventParams> onAdFailedToLoad;
	event EventHandler<AdEventParams> adDoneShowing;
	/// <summary>
	/// Reward completion carries its own RewardVidData payload rather than AdEventParams.
	/// </summary>
	event EventHandler<RewardVidData> rewardVidDone;
}
