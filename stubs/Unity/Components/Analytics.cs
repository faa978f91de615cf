// Stand-in for Unity Analytics (UnityEngine.Analytics): nothing is sent; each custom event is
// printed through UnityHost.Output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok,
		NotInitialized,
		AnalyticsDisabled
	}

	public static class Analytics
	{
		/// <summary>Prints "[analytics] name {k=v, ...}".</summary>
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			StringBuilder sb = new StringBuilder("[analytics] ").Append(customEventName).Append(" {");
			bool first = true;
			if (eventData != null)
			{
				foreach (KeyValuePair<string, object> pair in eventData)
				{
					if (!first)
						sb.Append(", ");
					first = false;
					sb.Append(pair.Key).Append('=').Append(Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
				}
			}
			sb.Append('}');
			UnityHost.Output?.Invoke(sb.ToString());
			return AnalyticsResult.Ok;
		}
	}
}
