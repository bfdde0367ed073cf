// Stand-in for Unity Analytics (UnityEngine.Analytics): custom events are printed, not sent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var pairs = (eventData ?? new Dictionary<string, object>())
                .Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
            Console.WriteLine("[Analytics] " + customEventName + " {" + string.Join(", ", pairs) + "}");
            // Always Ok here; Unity returns other AnalyticsResult values, such as
            // AnalyticsDisabled, when an event isn't accepted.
            return AnalyticsResult.Ok;
        }
    }
}
