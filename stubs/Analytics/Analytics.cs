// Stand-in for Unity Analytics (UnityEngine.Analytics): CustomEvent prints the event and its values.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("[Analytics] " + customEventName + " " + string.Join(", ", eventData.Select(x => x.Key + "=" + x.Value)));
        }
    }
}
