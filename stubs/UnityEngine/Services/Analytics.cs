// Stand-in for UnityEngine.Analytics: events are printed, nothing is sent.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok
	}

	public enum Gender
	{
		Male,
		Female,
		Unknown
	}

	public static class Analytics
	{
		/// <summary>
		/// Returns Ok for any name or data, where Unity can report errors.
		/// </summary>
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string data = eventData == null ? "" : string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
			Debug.Log("Analytics.CustomEvent " + customEventName + " {" + data + "}");
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult SetUserGender(Gender gender)
		{
			Debug.Log("Analytics.SetUserGender " + gender);
			return AnalyticsResult.Ok;
		}
	}
}
