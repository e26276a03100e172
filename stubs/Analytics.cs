// Stands in for the analytics services the game reports to: Firebase Analytics, AppMetrica,
// AppsFlyer and the Facebook SDK's app events. Nothing is sent anywhere: each call appends the
// event name to AnalyticsRecorder.Events.

using System.Collections.Generic;

/// <summary>
/// The events the analytics stand-ins were given, in call order (one entry per call, whichever
/// service it went to).
/// </summary>
public static class AnalyticsRecorder
{
    public static readonly List<string> Events = new List<string>();
}

public class AppMetrica
{
    public static readonly AppMetrica Instance = new AppMetrica();

    public void ReportEvent(string message)
    {
        AnalyticsRecorder.Events.Add(message);
    }
}

public static class AppsFlyer
{
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        AnalyticsRecorder.Events.Add(eventName);
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
            AnalyticsRecorder.Events.Add(name);
        }

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            AnalyticsRecorder.Events.Add(name);
        }
    }
}

namespace Facebook.Unity
{
    public static class FB
    {
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            AnalyticsRecorder.Events.Add(logEvent);
        }
    }
}
