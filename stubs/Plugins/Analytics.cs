// Stand-in for Unity Analytics (UnityEngine.Analytics): a custom event is printed on one line.
using System;
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok
	}

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string line = "[analytics] " + customEventName;
			foreach (KeyValuePair<string, object> pair in eventData)
			{
				line += " " + pair.Key + "=" + pair.Value;
			}
			Console.WriteLine(line);
			return AnalyticsResult.Ok;
		}
	}
}
