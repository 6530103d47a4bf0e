/*
 * iOS ad engine choice, with the iAd app network at 0 and Google mobile ads at 1.
 */
using UnityEngine;

public enum UM_IOSAdEngineOprions {
	iAdAppNetwork  = 0,
	GoogleMobileAd = 1
}
