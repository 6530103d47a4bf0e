// Stand-in for the OneSignal plug-in: only the types OneSignalPlatform names (LOG_LEVEL, NotificationReceived).
using System.Collections.Generic;

public class OneSignal
{
	public enum LOG_LEVEL
	{
		NONE
	}

	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);
}
