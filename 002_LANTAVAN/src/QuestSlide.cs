/*
 * Fills the quest slide each time it appears. It shows either the active quest's text, highlighted
 * and with a working collect button once achieved, or a countdown to the next quest. Showing the
 * quest marks it acquired in QuestAssistant, which is what lets gameplay reports count toward it.
 * Collect hands out the coin prize, restarts the quest timer and moves QuestAssistant to a
 * different quest set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using NorleBex;

//
//  This class deals with the bottom Quest slide.
//  Mostly updating the slide when it's shown.
//
public class QuestSlide : MonoBehaviour {

    //  Inspector items
    public GameObject nextQuest;
    public GameObject singleLine;
    public GameObject multiLine;
    public GameObject buttonOn;
    public GameObject buttonOff;
    public Text singleText;
    public Text multiText1;
    public Text multiText2;
    public Text timeRemaining;

    //  Yellow Color!!!
    private Color yellowText = new Color(1f, 0.85f, 0.24f, 1f);
    private Color plainText;
    
    //  Variables for analytics
    private int _timesShown;
    private bool _sentAnalytics;

    void Awake()
    {
        // Keeps the inspector colour of the single-line text as the normal colour for both
        // layouts.
        plainText = singleText.color;
    }

    //  Updating the slide each time it's shown.
    void OnEnable()
    {
        if (QuestAssistant.QuestAvailable)
        {
            if (!QuestAssistant.CurrentQuest.Aquired)
            {
                QuestAssistant.CurrentQuest.Aquired = true;
            }

            nextQuest.SetActive(false);
            SetMessage(QuestAssistant.CurrentQuest.GetMessage(), QuestAssistant.CurrentQuest.IsAchieved());
            SetButtonState(QuestAssistant.CurrentQuest.IsAchieved());

            Analytics.Event("Slides:Quest:ShownProgress");

            if (QuestAssistant.CurrentQuest.IsAchieved())
            {
                AudioManager.PlaySound(SoundFX.QuestComplete, 1);
                // Completion analytics fire once per quest, and Collect resets the flag for the
                // next one.
                if (!_sentAnalytics)
                {
                    Analytics.Event("Slides:Quest:ShownComplete");
                    // Read before incrementing, so the first completion counted is occurrence 0;
                    // occurrences 0 to 9, and then every tenth, get their own numbered event.
                    _timesShown = AnalyticCache.SavedInts.Get("TimesShownQuest");
                    AnalyticCache.SavedInts.Increment("TimesShownQuest");

                    if (_timesShown < 10 || _timesShown % 10 == 0)
                        Analytics.Event( string.Format("Slides:Quest:ShownComplete(Occurance {0})", _timesShown) );

                    _sentAnalytics = true;
                }
            }
        }
        else
        {
            singleLine.SetActive(false);
            multiLine.SetActive(false);
            nextQuest.SetActive(true);
            TimeSpan ts = QuestAssistant.NextQuestTime;
            timeRemaining.text = Formating.FormatDateTime(ts);
            SetButtonState(false);
            Analytics.Event("Slides:Quest:QuestNotAvailable");
        }
    }

    //  All the work to do with showing the message and in either one or two lines.
    void SetMessage(List<string> message, bool isYellow)
    {
        // Expects one or two lines: only the first two are shown, and an empty list throws when
        // indexed.
        bool isSingle = (message.Count == 1);
        Color color = isYellow ? yellowText : plainText;

        singleLine.SetActive(isSingle);
        multiLine.SetActive(!isSingle);

        if (isSingle)
        {
            singleText.text = message[0];
            singleText.color = color;
        }
        else
        {
            multiText1.text = message[0];
            multiText2.text = message[1];
            multiText1.color = color;
            multiText2.color = color;
        }
    }

    //  Switching between the active and inactive button objects
    void SetButtonState(bool interactable)
    {
        buttonOn.SetActive(interactable);
        buttonOff.SetActive(!interactable);
    }

    //  Button functionality. Where the prize screen is shown and goes to the next quest
    public void Collect()
    {
        SetButtonState(false);

        var prize = StateMachine.LoadState<PrizeScreen>(State.Prize);
        prize.WinCoins(Rewards.QuestAmount, CoinPrize.Quest, false);

        // Uses the same entry name that QuestAssistant checks, so QuestAvailable stays false until
        // this UTC time passes.
        TimeKeeper.SaveTime("QuestTime", DateTime.UtcNow + Rewards.QuestTimeOut);
        
        Analytics.Event("Slides:Quest:Collected");

        // _timesShown is set only when this instance has shown a completion; otherwise it stays 0.
        if (_timesShown < 10 || _timesShown % 10 == 0)
            Analytics.Event(string.Format("Slides:Quest:Collected(Occurance {0})", _timesShown) );

        // Called after the timer is saved; it clears this quest's progress and raises its set's
        // tier.
        QuestAssistant.SelectNextQuest();
        _sentAnalytics = false;
        AudioManager.PlaySound(SoundFX.Button);
    }
}
