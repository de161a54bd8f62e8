using System;
using LANTAVAN.Server;
using UnityEngine;

public static class TimeKeeper
{
    public static bool PastSavedDate(string entry)
    {
        if (!UserAssistant.LocalUser.savedTimes.ContainsKey(entry))
        {
            return true;
        }

        return UserAssistant.LocalUser.savedTimes[entry] < DateTime.UtcNow;
    }

    /// <summary>
    /// Determines if this time entry exists.
    /// </summary>
    public static bool HasEntry(string entry)
    {
        return UserAssistant.LocalUser.savedTimes.ContainsKey(entry);
    }

    public static TimeSpan TimeRemaining(string entry)
    {
        if (!UserAssistant.LocalUser.savedTimes.ContainsKey(entry))
        {
            Debug.LogWarning("No entry for "+entry);
            return new TimeSpan();
        }

        return UserAssistant.LocalUser.savedTimes[entry] - DateTime.UtcNow;
    }

    public static DateTime UnlockTime(string entry)
    {
        if (!UserAssistant.LocalUser.savedTimes.ContainsKey(entry))
        {
            Debug.LogWarning("No entry for " + entry);
            return new DateTime();
        }

        return UserAssistant.LocalUser.savedTimes[entry];
    }

    public static void SaveTime(string entry, DateTime time)
    {
        UserAssistant.SetTime(entry, time, null);
    }

    /// <summary>
    /// Game time has been frozen.
    /// </summary>
    public static bool Paused
    {
        get { return Scale == 0; }
        set { Scale = value ? 0 : 1; }
    }

    /// <summary>
    /// Rate in which the time progresses. Useful for metagaming, not so much for actual gameplay. But kind of works.
    /// </summary>
    public static float Scale
    {
        get { return _scale; }
        set { _scale = value; }
    }

    static float _scale = 1;
}
