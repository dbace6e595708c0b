// Stand-in for Firebase Analytics: each logged event is recorded; nothing is sent.
using System.Collections.Generic;

namespace Firebase.Analytics
{
	public static class FirebaseAnalytics
	{
		public static readonly List<string> Events = new List<string>();

		public static void LogEvent(string name, string parameterName, string parameterValue)
		{
			Events.Add(name + " " + parameterName + "=" + parameterValue);
		}
	}
}
