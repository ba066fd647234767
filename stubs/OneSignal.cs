/*
 * Stand-in for the OneSignal push SDK: no push service is reached; each step of the set-up
 * prints what it did.
 */
using System;

public class OSNotificationOpenedResult { }

public static class OneSignal
{
	public delegate void NotificationOpened(OSNotificationOpenedResult result);

	public enum OSInFocusDisplayOption { None, InAppAlert, Notification }

	public static OSInFocusDisplayOption inFocusDisplayType
	{
		set => Console.WriteLine("[OneSignal] in-focus display " + value);
	}

	public static UnityBuilder StartInit(string appId)
	{
		Console.WriteLine("[OneSignal] start " + appId);
		return new UnityBuilder();
	}

	public class UnityBuilder
	{
		NotificationOpened opened;

		public UnityBuilder HandleNotificationOpened(NotificationOpened handler)
		{
			opened = handler;
			return this;
		}

		public void EndInit() => Console.WriteLine("[OneSignal] initialised, notification-opened handler " + opened?.Method.Name);
	}
}
