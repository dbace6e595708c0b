// Stand-in for the Simple Android Notifications plugin: a scheduled notification is recorded with an id;
// none is ever shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public enum NotificationIcon { Star }

	public static class NotificationManager
	{
		public class Scheduled
		{
			public int id;
			public DateTime due;
		}

		public static readonly List<Scheduled> Pending = new List<Scheduled>();
		static int lastId;

		public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
		{
			Scheduled n = new Scheduled { id = ++lastId, due = DateTime.Now + delay };
			Pending.Add(n);
			return n.id;
		}

		public static void CancelAll()
		{
			Pending.Clear();
		}
	}
}
