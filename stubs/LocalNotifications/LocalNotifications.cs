// Stand-in for the device's local notifications: keeps and prints what is scheduled and cancelled.
using System;
using System.Collections.Generic;

public static class LocalNotifications
{
    public class Notification
    {
        public string title, text;
        public DateTime fireTime;
    }

    /// <summary>Scheduled notifications by id; scheduling an id again replaces it.</summary>
    public static readonly Dictionary<int, Notification> Scheduled = new Dictionary<int, Notification>();

    public static void Schedule(int id, string title, string text, int delaySeconds)
    {
        Scheduled[id] = new Notification { title = title, text = text, fireTime = DateTime.UtcNow.AddSeconds(delaySeconds) };
        Console.WriteLine("Notification scheduled in " + delaySeconds + " s: " + title + " - " + text);
    }

    public static void CancelAll()
    {
        Console.WriteLine("Notifications cancelled: " + Scheduled.Count);
        Scheduled.Clear();
    }
}
