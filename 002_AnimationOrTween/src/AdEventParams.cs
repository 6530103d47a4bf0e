/*
 * Event arguments naming which kind of ad an event concerns.
 */
using UnityEngine;

public class AdEventParams : System.EventArgs {
	public AdEventParams(AdController.TypeOfAd adType) {
		this.adEvent = adType;
	}

	public AdController.TypeOfAd adEvent {
		get; private set;
	}
}
