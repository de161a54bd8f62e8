/*
 * Supplies reward sizes and wait times, indexed by counters on the local user. Each index is
 * clamped, so a counter past the end reuses the last entry, and reading QuestTimeOut also advances
 * the quest counter.
 */
using UnityEngine;
using System.Collections.Generic;
using LANTAVAN.Server;

public static class Rewards
{
    private const int COINS_FOR_QUEST = 50;
    /// <summary>
    /// Wait before each successive free gift: freeGiftIndex 2 gives 30 minutes, and any index of 5
    /// or more gives six hours.
    /// </summary>
    static List<System.TimeSpan> _giftTimes = new List<System.TimeSpan>
    {
        new System.TimeSpan(0,3,0),
        new System.TimeSpan(0,6,0),
        new System.TimeSpan(0,30,0),
        new System.TimeSpan(1,0,0),
        new System.TimeSpan(3,0,0),
        new System.TimeSpan(6,0,0),
    };
    static List<System.TimeSpan> _questTimes = new List<System.TimeSpan>
    {
        new System.TimeSpan(0,0,0),
        new System.TimeSpan(0,0,0),
        new System.TimeSpan(0,0,0),
        new System.TimeSpan(0,5,0),
        new System.TimeSpan(0,5,0),
        new System.TimeSpan(0,5,0),
        new System.TimeSpan(0,10,0),
        new System.TimeSpan(0,30,0),
        new System.TimeSpan(1,0,0),
        new System.TimeSpan(1,0,0),
        new System.TimeSpan(2,0,0),
    };
    /// <summary>
    /// Coins per free gift, indexed by the same freeGiftIndex: index 2 gives 450, and index 3 or
    /// more gives 300.
    /// </summary>
    static List<int> _giftAmounts = new List<int> { 550, 500, 450, 300 };
    public static System.TimeSpan FreeGiftTimeOut
    { 
        get 
        {
            int index = Mathf.Min(UserAssistant.LocalUser.freeGiftIndex, _giftTimes.Count - 1);
			return _giftTimes[index];
        }
    }
    public static System.TimeSpan QuestTimeOut
    { 
        get 
        {
            var index = Mathf.Min(UserAssistant.LocalUser.questIndex, _questTimes.Count - 1);
            // Every read stores the next index, so reading twice skips a step. For example,
            // questIndex 0 returns zero and stores 1, while questIndex 20 clamps to 10, returns
            // two hours and stores 11.
            UserAssistant.SetQuestIndex(index + 1);
            return _questTimes[index];
        }
    }
    public static int GiftAmount
    { 
        get 
        {
            Debug.Log("gift INdex: "+UserAssistant.LocalUser.freeGiftIndex);      
            int index = Mathf.Min(UserAssistant.LocalUser.freeGiftIndex, _giftAmounts.Count - 1);
            return _giftAmounts[index];
        }
    }
    public static int QuestAmount
    { 
        get 
        {
            return COINS_FOR_QUEST;
        }
    }
}
