// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): prints every event it is sent.
using System;

namespace GameAnalyticsSDK
{
    /// <summary>
    /// Writes each event as one line to standard output, prefixed with GameAnalytics, and sends
    /// nothing anywhere, whereas the real SDK sends events to the GameAnalytics service.
    /// </summary>
    public class GA_Resource
    {
        public enum GAResourceFlowType { GAResourceFlowTypeSource, GAResourceFlowTypeSink }
    }

    public class GA_Error
    {
        public enum GAErrorSeverity { GAErrorSeverityWarning }
    }

    public class GA_Setup
    {
        public enum GAGender { }
    }

    public static class GameAnalytics
    {
        static void Send(string text) { Console.WriteLine("GameAnalytics: " + text); }

        public static void NewDesignEvent(string eventName) { Send("design " + eventName); }
        public static void NewDesignEvent(string eventName, float value) { Send("design " + eventName + " = " + value); }

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            Send(string.Format("business {0} {1} {2} {3} cart {4}{5}", currency, amount, itemType, itemId, cartType, receipt == null ? "" : " with receipt"));
        }

        public static void NewResourceEvent(GA_Resource.GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Send(string.Format("resource {0} {1} {2} {3} {4}", flowType, currency, amount, itemType, itemId));
        }

        public static void NewErrorEvent(GA_Error.GAErrorSeverity severity, string message) { Send("error " + severity + " " + message); }
        public static void SetGender(GA_Setup.GAGender gender) { Send("gender " + gender); }
        public static void SetBirthYear(int birthYear) { Send("birth year " + birthYear); }
    }
}
