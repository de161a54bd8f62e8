/*
 * Asks whether to send gift reminders. It shows the time left until NextGift. Yes or No stores the
 * choice, schedules or cancels the notification, then closes the popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RemindersPopup : Popup 
{
    public Text timeRemaining;
    public override PopupType Type { get { return PopupType.Reminders; } }

    void OnEnable()
    {
        var remaining = TimeKeeper.TimeRemaining("NextGift");
        timeRemaining.text = Formating.FormatDateTime(remaining);
        NorleBex.Analytics.Event("Reminders:PopupShown");
    }

    public void Yes()
    {
        Settings.Reminders = true;
        // The notification is set for the gift's unlock time.
        NotificationManager.SetGiftNotification(TimeKeeper.UnlockTime("NextGift"));

        Popups.CloseActivePopup();

        NorleBex.Analytics.Event("Reminders:HitYes");
    }

    public void No()
    {            
        Settings.Reminders = false;
        NotificationManager.CancelLocalNotifcations();

        Popups.CloseActivePopup();

        NorleBex.Analytics.Event("Reminders:HitNo");
    }
}
