/*
 * Platform contract for push notifications: log levels, registration, sending, getting and
 * deleting tags, pause handling, id retrieval and dispatch of a received notification.
 */
using System.Collections.Generic;

public interface OneSignalPlatform {

   void SetLogLevel (OneSignal.LOG_LEVEL logLevel, OneSignal.LOG_LEVEL visualLevel);

   void RegisterForPushNotifications();

   void SendTag(string tagName, string tagValue);

   /// <summary>
   /// Sends several tag key-value pairs at once as a dictionary.
   /// </summary>
   void SendTags(IDictionary<string, string> tags);

   void GetTags();

   void DeleteTag(string key);

   void DeleteTags(IList<string> keys);

   void OnApplicationPause(bool paused);

   void IdsAvailable();

   /// <summary>
   /// Takes the received notification as a raw JSON string, together with a
   /// OneSignal.NotificationReceived value.
   /// </summary>
   void FireNotificationReceivedEvent(string jsonString, OneSignal.NotificationReceived notificationReceived);
}
