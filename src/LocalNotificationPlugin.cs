using System;

public abstract class LocalNotificationPlugin
{
	private static LocalNotificationPlugin me;
	
	/// <summary>
	/// Created on first access and reused afterwards.
	/// </summary>
	public static LocalNotificationPlugin Instance
	{
		get
		{
			if (me == null)
			{
				me = new LocalNotificationPluginAndroid();

				if (me == null)
				{
					me = new LocalNotificationPluginDebug ();
				}
			}
			return me;
		}
	}
	
	public abstract void RegisterLocalNotification (DateTime when, string message);

	public abstract void ClearAllLocalNotifications ();
}
