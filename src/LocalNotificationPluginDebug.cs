/*
 * No-op plugin: both methods ignore their input, so registering and clearing notifications does
 * nothing.
 */
using System;
using UnityEngine;

public class LocalNotificationPluginDebug : LocalNotificationPlugin
{		
	public LocalNotificationPluginDebug() : base()
	{
	}
	
	public override void RegisterLocalNotification (DateTime when, string message)
	{
	}
	
	public override void ClearAllLocalNotifications ()
	{
	}
}
