using UnityEngine;
using System;

/// <summary>
/// Asks the device's package manager whether an app is installed; getPackageInfo throws for an
/// unknown package, so any exception means not installed.
/// </summary>
public class AppInstalledCheck : MonoBehaviour {

	public bool isAppInstalled(string bundleId)
	{
		try
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject ca = jc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
			packageManager.Call<AndroidJavaObject>("getPackageInfo", bundleId, 0);
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}
}
