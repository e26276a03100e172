// Stands in for the analytics services the game reports to: Firebase Analytics, AppMetrica,
// AppsFlyer and the Facebook SDK's app events. Nothing is sent or kept.

using System.Collections.Generic;

public class AppMetrica
{
    public static readonly AppMetrica Instance = new AppMetrica();

    public void ReportEvent(string message)
    {
    }
}

public static class AppsFlyer
{
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
        }

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
        }
    }
}

namespace Facebook.Unity
{
    public static class FB
    {
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
        }
    }
}
