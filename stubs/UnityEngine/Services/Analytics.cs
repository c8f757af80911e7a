// Stand-in for UnityEngine.Analytics' Analytics: the analytics service is not rebuilt; each custom
// event prints one line "Analytics: <name> {k=v, ...}".
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            List<string> pairs = new List<string>();
            if (eventData != null)
                foreach (KeyValuePair<string, object> pair in eventData) pairs.Add(pair.Key + "=" + pair.Value);
            Debug.Log("Analytics: " + customEventName + " {" + string.Join(", ", pairs) + "}");
        }
    }
}
