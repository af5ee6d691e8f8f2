// Stand-in for UnityEngine.Analytics (the analytics service): prints each custom event.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        // Stand-in only: the last event sent, for tests.
        public static string LastEventName { get; private set; }
        public static IDictionary<string, object> LastEventData { get; private set; }

        static Analytics() { StubEngine.OnReset += () => { LastEventName = null; LastEventData = null; }; }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            LastEventName = customEventName;
            LastEventData = eventData;
            string data = eventData == null ? "" : string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
            Debug.Log("Analytics: " + customEventName + " {" + data + "}");
            return AnalyticsResult.Ok;
        }
    }
}
