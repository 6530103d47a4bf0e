/*
 * Windows Phone 8 ad engine choice, with GoogleMobileAd as its only member at value 0.
 */
using UnityEngine;

public enum UM_WP8AdEngineOprions {
	GoogleMobileAd = 0
}
