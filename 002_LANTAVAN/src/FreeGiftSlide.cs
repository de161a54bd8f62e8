/*
 * Shows the free-gift slide as collectable or as a countdown, decided on each enable by whether
 * the saved "NextGift" time has passed. Collect plays a sound, logs events and opens the prize
 * screen with the gift amount. It then saves the next gift time from Rewards.FreeGiftTimeOut,
 * schedules a reminder when reminders are on, advances the user's free gift index and closes any
 * open popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FreeGiftSlide : MonoBehaviour
{

    public GameObject available;
    public GameObject notAvailable;
    public Text timeLeft;
    public Button button;
    public Image buttonCenter;
    private Color main;
    private Color grey = new Color(0.46f, 0.46f, 0.46f);
    public Animator btnAnim;

    private float _timesShown;
    private bool _sentAnalytics;

    private bool UseNotification => Settings.Reminders;
    private void Awake()
    {
        main = buttonCenter.color;
    }

    private void OnEnable()
    {
        // This local shadows the available GameObject field, hence the this.available below.
        bool available = TimeKeeper.PastSavedDate("NextGift");
        SetButtonState(available);

        this.available.SetActive(available);
        notAvailable.SetActive(!available);
        // The countdown path logs on every enable. The shown-count analytics run only on the
        // collectable path and only once per instance.
        if (!available)
        {
            System.TimeSpan timeRemaining = TimeKeeper.TimeRemaining("NextGift");
            timeLeft.text = Formating.FormatDateTime(timeRemaining);
            NorleBex.Analytics.Event("Slides:Gift:TimeRemaingShown");
        }
        else
        {
            if (_sentAnalytics) return;
            NorleBex.Analytics.Event("Slides:Gift:Shown");
            _timesShown = AnalyticCache.SavedInts.Get("TimesShownGift");
            AnalyticCache.SavedInts.Increment("TimesShownGift");
            
            // Same sampling as the earn slide (occurrences 0 to 9, then every tenth), done here on
            // a float count.
            if(_timesShown < 10f || _timesShown % 10f == 0f)
            NorleBex.Analytics.Event($"Slides:Gift:Shown(Occurance {_timesShown})");

            _sentAnalytics = true;
        }
    }

    private void SetButtonState(bool interactable)
    {
        button.interactable = interactable;
        buttonCenter.color = interactable ? main : grey;

        btnAnim.SetTrigger(interactable ? "flashing" : "static");
    }

    public void Collect()
    {
        UnityEngine.Debug.Log("BringUpFullScreenOverlayHere");
        AudioManager.PlaySound(SoundFX.Button, 1);
        NorleBex.Analytics.Event("Slides:Gift:Collected");
        if(_timesShown < 10f || _timesShown % 10f == 0f)
        NorleBex.Analytics.Event($"Slides:Gift:Collected(Occurance {_timesShown})");

        TimeSpan timeSpan = Rewards.FreeGiftTimeOut;
         NorleBex.Analytics.Event("Slides:Gift:Next Gate :" + timeSpan.TotalMinutes + " minutes");
        DateTime nextGiftTime = DateTime.UtcNow + timeSpan;
        // The prize screen offers a reminder only when the wait exceeds five minutes and reminders
        // are off. With reminders on, the notification is scheduled directly instead.
        bool offerNotification = timeSpan > new TimeSpan(0, 5, 0) && !Settings.Reminders;
        NorleBex.Analytics.Event("Slides:Gift:Reminder On: " + Settings.Reminders);
        if (Settings.Reminders)
        {
            SetNotification(nextGiftTime);
        }

        StateMachine.LoadState<PrizeScreen>(State.Prize).WinCoins(Rewards.GiftAmount, CoinPrize.Gift, offerNotification);

        // Saved after the prize screen loads; the next OnEnable compares the current time against
        // this value to decide availability.
        TimeKeeper.SaveTime("NextGift", nextGiftTime);
        LANTAVAN.Server.UserAssistant.SetFreeGiftIndex(LANTAVAN.Server.UserAssistant.LocalUser.freeGiftIndex + 1);

        if (Popups.IsAnyActive() == true)
        {
            Popups.CloseActivePopup();
        }
    }

    private void SetNotification(DateTime time)
    {
  

        // Converts the absolute UTC time into a delay in whole seconds, and times already past
        // schedule nothing. For example, 90.7 s ahead becomes 90.
        TimeSpan distance = time - DateTime.UtcNow;
        if (distance.TotalSeconds <= 0) return;

        int seconds = (int)distance.TotalSeconds;

        if (Settings.Reminders)
        {
            NotificationManager.ResetGiftNotification(Constants.NOTIFICATION_TITLE, Constants.NOTIFICATION_TEXT, seconds);
        }
    }

}
