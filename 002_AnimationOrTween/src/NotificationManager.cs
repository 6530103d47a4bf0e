/*
 * Keeps one pending reminder notification and saves its id and scheduling time in prefs. On the
 * first run it schedules a reminder 20 seconds out. On later runs it cancels the stored one if it
 * was set less than 24 seconds ago, then schedules a new one 24 seconds out whose text depends on
 * CarToBuyNext.
 */
using System;
using UnityEngine;

public class NotificationManager : MonoBehaviour
{
	private int Id;

	private void Awake()
	{
		if (!PlayerPrefs.HasKey("NotificationId"))
		{
			Id = UM_NotificationController.Instance.ScheduleLocalNotification("Kids Cars: Offroad Racing", "Hey! You still have cars to unlock!", (int)TimeSpan.FromSeconds(20.0).TotalSeconds);
			PlayerPrefs.SetInt("NotificationId", Id);
			PlayerPrefs.SetString("NotificationSetTime", DateTime.Now.ToString());
		}
		else
		{
			if (DateTime.Now - Convert.ToDateTime(PlayerPrefs.GetString("NotificationSetTime")) < TimeSpan.FromSeconds(24.0))
			{
				UM_NotificationController.Instance.CancelLocalNotification(PlayerPrefs.GetInt("NotificationId"));
			}
			// A CarToBuyNext above 3 picks the upgrade message; 3 or lower picks the unlock
			// message.
			if (PlayerPrefs.GetInt("CarToBuyNext") > 3)
			{
				Id = UM_NotificationController.Instance.ScheduleLocalNotification("Kids Car: Offroad Racing", "Hey! Your cars are waiting for an upgrade!", (int)TimeSpan.FromSeconds(24.0).TotalSeconds);
			}
			else
			{
				Id = UM_NotificationController.Instance.ScheduleLocalNotification("Kids Car: Offroad Racing", "Hey! You still have cars to unlock!", (int)TimeSpan.FromSeconds(24.0).TotalSeconds);
			}
			PlayerPrefs.SetInt("NotificationId", Id);
			PlayerPrefs.SetString("NotificationSetTime", DateTime.Now.ToString());
		}
	}
}
