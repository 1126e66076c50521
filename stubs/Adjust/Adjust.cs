// Stand-in for the Adjust SDK for Unity (com.adjust.sdk), written for this project: the members the game calls.
// Nothing is sent anywhere: the start and each event are written to the log.
using System.Globalization;
using UnityEngine;

namespace com.adjust.sdk
{
    public enum AdjustEnvironment { Sandbox, Production }

    public class AdjustConfig
    {
        internal readonly string appToken;
        internal readonly AdjustEnvironment environment;

        public AdjustConfig(string appToken, AdjustEnvironment environment)
        {
            this.appToken = appToken;
            this.environment = environment;
        }
    }

    public class AdjustEvent
    {
        internal readonly string eventToken;
        internal double? revenue;
        internal string currency;

        public AdjustEvent(string eventToken) { this.eventToken = eventToken; }

        public void setRevenue(double amount, string currency)
        {
            revenue = amount;
            this.currency = currency;
        }
    }

    public static class Adjust
    {
        static AdjustConfig started;

        public static void start(AdjustConfig adjustConfig)
        {
            started = adjustConfig;
            Debug.Log("Adjust (stand-in): start app=" + adjustConfig.appToken + " environment=" + adjustConfig.environment);
        }

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            var line = "Adjust (stand-in): event " + adjustEvent.eventToken;
            if (adjustEvent.revenue.HasValue)
                line += " revenue=" + adjustEvent.revenue.Value.ToString(CultureInfo.InvariantCulture) + " " + adjustEvent.currency;
            if (started == null) line += " (not started)";
            Debug.Log(line);
        }
    }
}
