// Stand-in for the device's local notifications: keeps and prints what is scheduled and cancelled.
using System;
using System.Collections.Generic;

public static class LocalNotifications
{
    /// <summary>The ids scheduled; scheduling an id again replaces it.</summary>
    static readonly HashSet<int> Scheduled = new HashSet<int>();

    public static void Schedule(int id, string title, string text, int delaySeconds)
    {
        Scheduled.Add(id);
        Console.WriteLine("Notification scheduled in " + delaySeconds + " s: " + title + " - " + text);
    }

    public static void CancelAll()
    {
        Console.WriteLine("Notifications cancelled: " + Scheduled.Count);
        Scheduled.Clear();
    }
}
