/*
 * Keeps the static quest state: six quest sets of three difficulty tiers each, with one set active
 * at a time. CurrentQuest is null while the saved quest timer has not passed; otherwise it is the
 * active set's current tier, and a random set is picked on first use. Gameplay code reports events
 * through the Report methods, several of which unlock achievements regardless of quest state but
 * advance progress only once the quest is acquired. SelectNextQuest retires the active set and
 * raises its stored tier, and QuestUpdated lets callers poll for progress changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using LANTAVAN.Server;
using System.Collections.Generic;
using System.Linq;
using NorleBex;

/// <summary>
/// Deals with the quest system, selects which quest, and increments progress when completed;
/// </summary>
public class QuestAssistant : MonoBehaviour
{
    private const string TIME_ENTRY_NAME = "QuestTime";

    /// <summary>
    /// Position in _questSets of the active set; -1 means no set has been chosen yet in this run,
    /// which CurrentQuest resolves lazily.
    /// </summary>
    private static int index = -1;

    /// <summary>
    /// Set names are the keys under which each set's tier index is read and saved through
    /// UserAssistant.
    /// </summary>
    private static List<QuestSet> _questSets = new List<QuestSet>()
    {
        new QuestSet("ChargeQuest", new List<Quest>()
        {
            new ChargeQuest(10),
            new ChargeQuest(20),
            new ChargeQuest(30)
        }),

        new QuestSet("ScoreQuest", new List<Quest>() 
        {
            new ScoreQuest(5, 20),
            new ScoreQuest(5, 40),
            new ScoreQuest(5, 60)
        }),

        new QuestSet("ClearAnyQuest", new List<Quest>() 
        {
            new ClearAnyQuest(50),
            new ClearAnyQuest(100),
            new ClearAnyQuest(200)
        }),

        new QuestSet("ClearSpecificQuest", new List<Quest>()
        {
            new ClearSpecificQuest(20, BallType.Light),
            new ClearSpecificQuest(35, BallType.Medium),
            new ClearSpecificQuest(50, BallType.Heavy)
        }),

        new QuestSet("CollateralHitQuest", new List<Quest>() 
        {
            new CollateralHitQuest(15, 2),
            new CollateralHitQuest(10, 4),
            new CollateralHitQuest(5, 6)
        }),

        new QuestSet("CoinCartQuest", new List<Quest>()
        {
            new CoinCartQuest(3),
            new CoinCartQuest(12),
            new CoinCartQuest(30)
        }),
    };

    public static Quest CurrentQuest
    {
        get
        {
            // Checked before selection so that no set is chosen while quests are on cooldown.
            if (!QuestAvailable) return null;
            if (index < 0) SelectNextQuest();
            return _questSets[index].GetCurrent();
        }
    }

    public static bool QuestAvailable
    {
        get { return TimeKeeper.PastSavedDate(TIME_ENTRY_NAME); }
    }

    public static TimeSpan NextQuestTime
    {
        get { return TimeKeeper.TimeRemaining(TIME_ENTRY_NAME); }
    }

    public static void SelectNextQuest()
    {
        int lastIndex = index;

        // Progress is cleared and the tier raised only for a set that was actually active.
        if (index >= 0)
        {
            _questSets[index].GetCurrent().Clear();
            _questSets[index].UpdateQuestDifficulty();
        }

        // Reset so that the next QuestUpdated call reports the new quest as changed.
        lastCompleted = -1;

        // Redraws until the set differs from the previous one. Starting from -1, one draw is
        // enough because the integer Range excludes its upper bound and returns 0 to 5.
        while (index == lastIndex)
            index = UnityEngine.Random.Range(0, _questSets.Count);
    }

    #region State implementation
    public static void ReportFullCharge()
    {
        Achievements.UnlockAchievement(1);
        // The achievement is granted even when no quest is acquired; only quest progress depends
        // on acquisition.
        if (!QuestAquired())
            return;

        if (CurrentQuest is ChargeQuest)
            CurrentQuest.Completed++;
    }

    private static bool QuestAquired()
    {
        return CurrentQuest != null && CurrentQuest.Aquired;
    }

    public static void ReportNoHitFullCharge()
    {
        Achievements.UnlockAchievement(17);
    }

    public static void ReportScore(int score)
    {
        if (score >= 50)
            Achievements.UnlockAchievement(3);

        if (score >= 100)
            Achievements.UnlockAchievement(4);

        if (score >= 200)
            Achievements.UnlockAchievement(5);

        if (!QuestAquired())
            return;

        var sQuest = CurrentQuest as ScoreQuest;

        // Strictly greater: with ScoreQuest(5, 20), a score of 20 does not count but 21 does,
        // whereas the achievements above use at-least comparisons.
        if (sQuest != null)
            if (score > sQuest.score)
                sQuest.Completed++;
    }

    public static void ClearedBall(BallType type)
    {
        Achievements.UnlockAchievement(0);

        if (!QuestAquired())
            return;

        if (CurrentQuest is ClearAnyQuest)
            ++CurrentQuest.Completed;
        else
        {
            var cQuest = CurrentQuest as ClearSpecificQuest;

            // Only a ball of the quest's own type counts; for example, the Medium tier ignores
            // Light and Heavy clears.
            if (cQuest != null && cQuest.type == type)
                ++CurrentQuest.Completed;
        }
    }

    public static void HitMultiple(int amount)
    {
        if (amount >= 5)
            Achievements.UnlockAchievement(9);

        if (!QuestAquired())
            return;

        var bQuest = CurrentQuest as CollateralHitQuest;

        // At-least comparison: CollateralHitQuest(10, 4) counts a swing that clears 4 or more
        // balls.
        if (bQuest != null)
            if (amount >= bQuest.collateral)
                bQuest.Completed++;
    }

    public static void ReportCartDestroyed()
    {
        if (!QuestAquired())
            return;

        if (CurrentQuest is CoinCartQuest)
            CurrentQuest.Completed++;
    }

    public static void ReportCartCastleHit()
    {
        Achievements.UnlockAchievement(15);
    }

    public static void ReportBallCastleHit()
    {
    }

    public static bool QuestUpdated()
    {
        if (!QuestAquired())
            return false;

        // lastCompleted starts at -1, so the first poll after a quest is chosen and acquired
        // returns true even with zero progress.
        if (CurrentQuest.Completed != lastCompleted)
        {
            lastCompleted = CurrentQuest.Completed;
            return true;
        }

        return false;
    }
    private static int lastCompleted = -1;
    #endregion    

    /// <summary>
    /// A wrapper class for a group of quests that vary only in difficulty. Sets can be of any consistent size
    /// </summary>
    private class QuestSet
    {
        private List<Quest> _set;
        private string _prefName;

        public QuestSet(string prefName, List<Quest> set)
        {
            _set = set;
            _prefName = prefName;
        }

        private int Index
        {
            get
            {
                int questIndex = 0;
                // TryGetValue leaves questIndex at 0 when the set has no stored entry, so a new
                // user starts on the easiest tier.
                UserAssistant.LocalUser.questIndices.TryGetValue(_prefName, out questIndex);
                return questIndex;
            }
            set
            {
                UserAssistant.SetQuestIndices(_prefName, value);
            }
        }

        public Quest GetCurrent()
        {
            // Clamping keeps the stored index usable after it passes the last tier; for example, a
            // stored 5 with three tiers still yields the third quest.
            int i = Mathf.Clamp(Index, 0, _set.Count - 1);
            return _set[i];
        }

        public void UpdateQuestDifficulty()
        {
            // Increments the stored value without limit; GetCurrent does the clamping.
            Index++;
        }
    }

    /// <summary>
    /// General quest structure extended by specialized quests, referenced for the UI elements
    /// </summary>
    public abstract class Quest
    {
        protected int _required;
        private int _completed = 0;
        /// <summary>
        /// Set by the quest slide when it shows the quest; until then, the Report methods ignore
        /// the quest.
        /// </summary>
        public bool Aquired { get; set; }

        /// <summary>
        /// Returns one or two display lines, and QuestSlide chooses its single-line or two-line
        /// layout from the count.
        /// </summary>
        public abstract List<string> GetMessage();

        public int Completed
        {
            get { return _completed; }
            set
            {
                // Clamped so that extra reports after completion change nothing and IsAchieved
                // stays true; negative values become 0.
                _completed = Mathf.Clamp(value, 0, _required);
            }
        }

        public bool IsAchieved()
        {
            return Completed == _required;
        }

        public void Clear()
        {
            // Resets progress only; Aquired keeps its value.
            _completed = 0;
        }
    }

    #region Quest implementation
    private class ChargeQuest : Quest
    {
        public ChargeQuest(int required)
        {
            _required = required;
        }

        public override List<string> GetMessage()
        {
            var message = new List<string>
            { 
                string.Format("{0}/{1}  -  HIT  BALL  WITH  FULLY", Completed, _required),
                "CHARGED  SWING"
            };

            return message;
        }
    }

    private class ScoreQuest : Quest
    {
        public int score;

        public ScoreQuest(int required, int score)
        {
            _required = required;
            this.score = score;
        }

        public override List<string> GetMessage()
        {
            var message = new List<string>
            {
                string.Format("{0}/{1}  -  SCORE  OVER  {2}", Completed, _required, score),
            };

            return message;
        }
    }

    private class ClearAnyQuest : Quest
    {
        public ClearAnyQuest(int required)
        {
            _required = required;
        }

        public override List<string> GetMessage()
        {
            var message = new List<string>
            {
                string.Format("{0}/{1}  -  CLEAR  ANY  BALL", Completed, _required),
            };

            return message;
        }
    }

    private class ClearSpecificQuest : Quest
    {
        public BallType type;

        public ClearSpecificQuest(int required, BallType ball)
        {
            _required = required;
            type = ball;
        }

        public override List<string> GetMessage()
        {
            var message = new List<string>
            {
                string.Format("{0}/{1}  -  CLEAR  {2}  BALL", Completed, _required, type.ToString().ToUpper()),
            };

            return message;
        }
    }

    private class CollateralHitQuest : Quest
    {
        public int collateral;

        public CollateralHitQuest(int required, int collateral)
        {
            _required = required;
            this.collateral = collateral;
        }

        public override List<string> GetMessage()
        {
            var message = new List<string>
            {
                string.Format("{0}/{1}  -  CLEAR  {2}  OR  MORE", Completed, _required, collateral),
                "BALLS  IN  A  SWING"
            };

            return message;
        }
    }

    private class CoinCartQuest : Quest
    {
        public CoinCartQuest(int required)
        {
            _required = required;
        }

        public override List<string> GetMessage()
        {
            var message = new List<string>
            {
                string.Format("{0}/{1}  -  DESTROY  COIN  CART", Completed, _required),
            };            
            return message;
        }
    }
    #endregion
}
