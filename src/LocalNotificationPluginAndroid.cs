/*
 * Schedules and clears device notifications by calling static methods of a Java class through
 * Unity's Android bridge. Creating that class in the constructor is the step that throws off
 * Android, which sends the base Instance getter to its debug fallback.
 */
using System;
using UnityEngine;

public class LocalNotificationPluginAndroid : LocalNotificationPlugin
{
	AndroidJavaClass notificationServices;

	public LocalNotificationPluginAndroid() : base()
	{
		notificationServices = new AndroidJavaClass("com.evlerel.notification.NotificationServices");
	}

	static readonly DateTime Jan1st1970 = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public override void RegisterLocalNotification (DateTime when, string message)
	{
		notificationServices.CallStatic( "ScheduleLocalNotification", CurrentTimeMillis(when), message );

	}

	public override void ClearAllLocalNotifications ()
	{
		notificationServices.CallStatic ("CancelAllLocalNotifications");
		notificationServices.CallStatic ("ClearLocalNotifications");
	}

	private static long CurrentTimeMillis(DateTime when)
	{
		// Local times are converted to UTC first, so the result is Unix epoch milliseconds; for
		// example, 1970-01-01 00:00:01 UTC gives 1000.
		return (long) (when.ToUniversalTime () - Jan1st1970).TotalMilliseconds;
	}
}
