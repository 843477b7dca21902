// Stand-in for the Google Analytics plug-in for Unity (GoogleAnalyticsV3, EventHitBuilder): an
// analytics service that is not rebuilt. LogEvent prints the event.
using UnityEngine;

public class EventHitBuilder
{
    public string category, action, label;
    public long value;

    public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }
    public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
    public EventHitBuilder SetEventLabel(string eventLabel) { label = eventLabel; return this; }
    public EventHitBuilder SetEventValue(long eventValue) { value = eventValue; return this; }
}

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public void LogEvent(EventHitBuilder builder)
    {
        Debug.Log("GA event: " + builder.category + "/" + builder.action + "/" + builder.label + "/" + builder.value);
    }
}
