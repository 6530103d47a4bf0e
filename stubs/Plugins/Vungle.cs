// Stand-in for the Vungle plug-in: no ads; playAd at once raises onAdViewedEvent(watched, total) and
// then onAdEndedEvent. Availability and the watched time are set by the host.
using System;
using UnityEngine;

public static class Vungle
{
	public static event Action onAdEndedEvent;
	public static event Action<double, double> onAdViewedEvent;

	// Host side.
	public static bool AdvertAvailable = true;
	public static double WatchedSeconds = 30;
	public static double TotalSeconds = 30;
	public static string AppId;
	public static int Plays;

	static Vungle()
	{
		StandIn.ResettingLibraries += () =>
		{
			onAdEndedEvent = null;
			onAdViewedEvent = null;
			AdvertAvailable = true;
			WatchedSeconds = 30;
			TotalSeconds = 30;
			AppId = null;
			Plays = 0;
		};
	}

	// The Android id is the one used.
	public static void init(string androidAppId, string iosAppId)
	{
		AppId = androidAppId;
	}

	public static bool isAdvertAvailable()
	{
		return AdvertAvailable;
	}

	public static void playAd(bool incentivized, string user)
	{
		if (!AdvertAvailable)
		{
			Debug.Log("Vungle: no ad available");
			return;
		}
		Plays++;
		if (onAdViewedEvent != null)
		{
			onAdViewedEvent(WatchedSeconds, TotalSeconds);
		}
		if (onAdEndedEvent != null)
		{
			onAdEndedEvent();
		}
	}
}
