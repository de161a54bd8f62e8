using System;

/// <summary>
/// Schedules the free gift reminder on the device's local notifications.
/// </summary>
public static class NotificationManager
{
    private const int GIFT_NOTIFICATION = 1;

    /// <summary>
    /// Schedules the reminder for that time, if it is still ahead.
    /// </summary>
    public static void SetGiftNotification(DateTime time)
    {
        int seconds = (int)(time - DateTime.UtcNow).TotalSeconds;

        if (seconds > 0)
        {
            ResetGiftNotification(Constants.NOTIFICATION_TITLE, Constants.NOTIFICATION_TEXT, seconds);
        }
    }

    /// <summary>
    /// Replaces the scheduled reminder.
    /// </summary>
    public static void ResetGiftNotification(string title, string text, int seconds)
    {
        LocalNotifications.Schedule(GIFT_NOTIFICATION, title, text, seconds);
    }

    public static void CancelLocalNotifcations()
    {
        LocalNotifications.CancelAll();
    }
}
