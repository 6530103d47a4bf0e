// Host side (not Unity's): the libraries area's part of StandIn (the device's installed packages and
// started activities, waiting for WWW requests, resetting NGUI state and the plug-in stand-ins).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class StandIn
	{
		// Packages the pretend Android device has installed (AndroidJavaObject reads them).
		public static readonly HashSet<string> InstalledPackages = new HashSet<string>();

		// Package of each Intent passed to currentActivity.startActivity, in order.
		public static readonly List<string> StartedActivities = new List<string>();

		// Raised by Reset; the plug-in stand-ins (in the game assembly) clear their state on it.
		public static event Action ResettingLibraries;

		// Blocks until every WWW request started so far has ended (true) or the time is up (false).
		public static bool WaitForRequests(float seconds = 10f)
		{
			return WWW.WaitAll(seconds);
		}

		static partial void ResetLibraries()
		{
			InstalledPackages.Clear();
			StartedActivities.Clear();
			UIPopupList.current = null;
			Localization.Reset();
			if (ResettingLibraries != null)
			{
				ResettingLibraries();
			}
		}

		static partial void UpdateLibraries()
		{
			// Nothing: TweenPosition moves in its own Update, WWW runs in a Task, the plug-ins use Updating.
		}
	}
}
