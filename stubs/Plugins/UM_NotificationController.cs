// Stand-in for the Ultimate Mobile plug-in's UM_NotificationController: local notifications are only
// kept as pending (id, title, text, delay) for the host; nothing is ever shown.
using System.Collections.Generic;
using UnityEngine;

public class UM_NotificationController
{
	public class Notification
	{
		public int id;
		public string title;
		public string text;
		public int delaySeconds;
	}

	static UM_NotificationController instance;

	public readonly List<Notification> Pending = new List<Notification>();
	int lastId;

	static UM_NotificationController()
	{
		StandIn.ResettingLibraries += () => instance = null;
	}

	public static UM_NotificationController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new UM_NotificationController();
			}
			return instance;
		}
	}

	public int ScheduleLocalNotification(string title, string message, int seconds)
	{
		var n = new Notification { id = ++lastId, title = title, text = message, delaySeconds = seconds };
		Pending.Add(n);
		return n.id;
	}

	public void CancelLocalNotification(int id)
	{
		Pending.RemoveAll(n => n.id == id);
	}
}
