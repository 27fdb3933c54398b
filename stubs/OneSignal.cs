// Stand-in for the OneSignal push SDK: there is no push service here. It keeps the app id it was
// started with and the tags sent; Open is the host's call that opens a notification through the
// handler given at init.
using System;
using System.Collections.Generic;

public static class OneSignal
{
	public static string appId;
	public static readonly Dictionary<string, string> tags = new Dictionary<string, string>();
	static Action<OSNotificationOpenedResult> notificationOpened;

	public static Builder StartInit(string appId, string googleProjectNumber) => new Builder { appId = appId };

	public static void SendTag(string key, string value) => tags[key] = value;

	public static void Open(Dictionary<string, object> additionalData) =>
		notificationOpened?.Invoke(new OSNotificationOpenedResult { notification = new OSNotification { payload = new OSNotificationPayload { additionalData = additionalData } } });

	public class Builder
	{
		internal string appId;
		Action<OSNotificationOpenedResult> handler;

		public Builder HandleNotificationOpened(Action<OSNotificationOpenedResult> handler)
		{
			this.handler = handler;
			return this;
		}

		public void EndInit()
		{
			OneSignal.appId = appId;
			notificationOpened = handler;
		}
	}
}

public class OSNotificationOpenedResult
{
	public OSNotification notification;
}

public class OSNotification
{
	public OSNotificationPayload payload;
}

public class OSNotificationPayload
{
	public Dictionary<string, object> additionalData;
}
