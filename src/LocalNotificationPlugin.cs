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
				// Where the Java class can't be made (off Android), the debug plugin stands in.
				try
				{
					me = new LocalNotificationPluginAndroid();
				}
				catch (Exception)
				{
				}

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
