/*
 * Caches user preferences in static fields, loading each from PlayerPrefs on first read and
 * writing through on every set. A negative field means it is not yet loaded. When no key exists,
 * music defaults to 0.5 and sound effects and flourishes to 1. Flags are stored as 1 or 0, so a
 * missing key reads as 0 and means false. Music, sound effects and reminders raise notifications
 * when they change, and reminders also cancel or reschedule local notifications.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Settings
{
    public static Notification OnMusicToggled;
    public static Notification OnSoundEffectsToggled;
    public static Notification OnRemindersToggled;
    /// <summary>
    /// Set values should stay at or above zero, because a negative one is treated as unloaded and
    /// read back from prefs on the next access.
    /// </summary>
    private static float _music = -1;
    private static float _soundEffects = -1;
    private static ObscuredInt _noAds = -1;
    private static int _reminders = -1;
    private static float _flourishes = -1;
    private static int _completedTutorial = -1;
    public static float Music
    {
        get
        {
            if (_music < 0)
            {
                _music = PlayerPrefs.HasKey("music") ? PlayerPrefs.GetFloat("music") : 0.5f;
            }
            return _music;
        }
        set
        {
            _music = value;
            PlayerPrefs.SetFloat("music", _music);
            if (OnMusicToggled != null) OnMusicToggled();
        }
    }
    public static float SoundEffects
    {
        get
        {
            if (_soundEffects < 0)
            {
                _soundEffects = PlayerPrefs.HasKey("soundFX") ? PlayerPrefs.GetFloat("soundFX") : 1;
            }
            return _soundEffects;
        }
        set
        {
            _soundEffects = value;
            PlayerPrefs.SetFloat("soundFX", _soundEffects);
            if (OnSoundEffectsToggled != null) OnSoundEffectsToggled();
        }
    }
    public static bool NoAds
    {
        get
        {
            if (_noAds < 0)
            {
                // Read through ObscuredPrefs rather than PlayerPrefs, and only a stored 1 counts
                // as no ads.
                _noAds = ObscuredPrefs.GetInt("noAds");
            }
            return _noAds == 1;
        }
        set
        {
            _noAds = value ? 1 : 0;
            ObscuredPrefs.SetInt("noAds", _noAds);
        }
    }
    public static bool Reminders
    {
        get
        {
            if (_reminders < 0)
            {
                _reminders = PlayerPrefs.GetInt("reminders");
            }
            return _reminders == 1;
        }
        set
        {
            _reminders = value ? 1 : 0;
            PlayerPrefs.SetInt("reminders", _reminders);
            if (OnRemindersToggled != null) OnRemindersToggled();
            // Turning reminders off cancels pending local notifications, while turning them on
            // schedules the gift notification for the NextGift unlock time.
            if (value == false)
            {
                NotificationManager.CancelLocalNotifcations();
            }
            else
            {
                NotificationManager.SetGiftNotification(TimeKeeper.UnlockTime("NextGift"));
            }
        }
    }
    public static float Flourishes
    {
        get
        {
            if (_flourishes < 0)
            {
                _flourishes = PlayerPrefs.HasKey("flourishes") ? PlayerPrefs.GetFloat("flourishes") : 1;
            }
            return _flourishes;
        }
        set
        {
            _flourishes = value;
            PlayerPrefs.SetFloat("flourishes", _flourishes);
        }
    }
    public static bool CompletedTutorial
    {
        get
        {
            if (_completedTutorial < 0)
            {
                _completedTutorial = PlayerPrefs.GetInt("completedTutorial");
            }
            return _completedTutorial == 1;
        }
        set
        {
            _completedTutorial = value ? 1 : 0;
            PlayerPrefs.SetInt("completedTutorial", _completedTutorial);
        }
    }
}
