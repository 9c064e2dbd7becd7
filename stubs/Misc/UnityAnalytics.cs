// Stand-in for the engine's analytics service (UnityEngine.Analytics), written from CustomAnalytics' call:
// custom events are kept in memory, in order, instead of being sent (Analytics.SentEvents).
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok,
        InvalidData
    }

    public static class Analytics
    {
        /// <summary>The events recorded so far: name and a copy of the parameters.</summary>
        public static readonly List<KeyValuePair<string, Dictionary<string, object>>> SentEvents = new List<KeyValuePair<string, Dictionary<string, object>>>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            if (string.IsNullOrEmpty(customEventName))
            {
                return AnalyticsResult.InvalidData;
            }
            Dictionary<string, object> copy = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            lock (SentEvents) SentEvents.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, copy));
            return AnalyticsResult.Ok;
        }
    }
}
