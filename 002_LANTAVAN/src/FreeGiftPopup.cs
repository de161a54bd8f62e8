/*
 * Return-gift popup. On enable it logs the minutes since the NextGift unlock time, split by
 * whether reminders are on. Leaving it by escape collects the gift and sends the prize screen to
 * Home.
 */
using System;
using UnityEngine;

public class FreeGiftPopup : Popup
{
    public PrizeScreen prize;
    public FreeGiftSlide slide;
    public override PopupType Type { get { return PopupType.FreeGift; } }

    void OnEnable()
    {
        // With no NextGift entry there is no unlock time to measure from, so nothing is logged.
        if (!TimeKeeper.HasEntry("NextGift")) return;
        var diff = DateTime.UtcNow - TimeKeeper.UnlockTime("NextGift");

        NorleBex.Analytics.Event("ReturnGift:Shown");

        NorleBex.Analytics.Event("ReturnGift:TimeElapsed-All", (float)diff.TotalMinutes);

        if (Settings.Reminders)
        {
            NorleBex.Analytics.Event("ReturnGift:TimeElapsed-Reminder", (float)diff.TotalMinutes);
            if (diff.TotalMinutes < 1) NorleBex.Analytics.Event("ReturnGift:Returned < Min");
        }
        else NorleBex.Analytics.Event("ReturnGift:TimeElapsed-NonReminder", (float)diff.TotalMinutes);
    }

    public void Collect()
    {
        slide.Collect();
        prize.ExitState = State.Home;
    }

    protected override void Escape()
    {
        Collect();
        base.Escape();
    }
}
