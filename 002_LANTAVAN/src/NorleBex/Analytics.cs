/*
 * Thin static front over GameAnalytics. Design events are sent by name, optionally with a value,
 * or built from category, sub-category and outcome joined with colons. Business events use the
 * Google Play variant, and resource events record gold gained or spent, with the enum names sent
 * as strings. Error and user-info calls pass straight through.
 */
using GameAnalyticsSDK;
using UnityEngine;

namespace NorleBex
{
    public static class Analytics
    {
        public enum ResourceItemType
        {
            Reward,
            Item,
        }

        public enum ResourceCurrency
        {
            Gold,
        }

        public static void Event(string name)
        {
            GameAnalytics.NewDesignEvent(name);
        }

        public static void Event(string name, float value)
        {
            GameAnalytics.NewDesignEvent(name,value);
        }

        public static void Event(string category, string subCategory, string outcome)
        {
            // Null or empty parts become the text Null, so Event("Shop", "", "Buy") sends
            // Shop:Null:Buy and the event id always has three parts.
            GameAnalytics.NewDesignEvent(string.Format("{0}:{1}:{2}", (string.IsNullOrEmpty(category) ? "Null" : category), (string.IsNullOrEmpty(subCategory) ? "Null" : subCategory), (string.IsNullOrEmpty(outcome) ? "Null" : outcome)));
        }

        public static void Event(string category, string subCategory, string outcome, float value)
        {
            GameAnalytics.NewDesignEvent(string.Format("{0}:{1}:{2}", (string.IsNullOrEmpty(category) ? "Null" : category), (string.IsNullOrEmpty(subCategory)?"Null":subCategory), (string.IsNullOrEmpty(outcome) ? "Null" : outcome)), value);
        }

        public static void Transaction(string currency, int amount, string itemType, string itemId, string cartType, string reciept = "", string signature = "")
        {
            // If either receipt or signature is empty, both are sent as null. A null value does
            // not equal the empty string, so it takes the second branch as it is.
            if (reciept == string.Empty || signature == string.Empty)
            {
                GameAnalytics.NewBusinessEventGooglePlay(currency, amount, itemType, itemId, cartType, null, null);
            }
            else
            {
                GameAnalytics.NewBusinessEventGooglePlay(currency, amount, itemType, itemId, cartType, reciept, signature);
            }
        }

        public static void GainResource(string itemId, float amount, ResourceItemType type, ResourceCurrency currency = ResourceCurrency.Gold)
        {
            // Source flow: records the amount as gold gained, with the type's enum name as the
            // item type, for example Reward.
            GameAnalytics.NewResourceEvent(GA_Resource.GAResourceFlowType.GAResourceFlowTypeSource, currency.ToString(), amount, type.ToString(), itemId);
        }

        public static void SpendResource(string itemId, float amount, ResourceItemType type, ResourceCurrency currency = ResourceCurrency.Gold)
        {
            // Sink flow: records the same fields as gold spent.
            GameAnalytics.NewResourceEvent(GA_Resource.GAResourceFlowType.GAResourceFlowTypeSink, currency.ToString(), amount, type.ToString(), itemId);
        }

        public static void Error(string message, GA_Error.GAErrorSeverity severity = GA_Error.GAErrorSeverity.GAErrorSeverityWarning)
        {
            // Severity defaults to warning when not given.
            GameAnalytics.NewErrorEvent(severity, message);
        }
        
        public static void SetUserInfo(GA_Setup.GAGender gender, int birthYear)
        {
            GameAnalytics.SetGender(gender);
            GameAnalytics.SetBirthYear(birthYear);
        }
    }
}
