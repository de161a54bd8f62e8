/*
 * Wraps Unity's Social API with Google Play Games as its backend. Init configures saved games,
 * activates the platform and attempts sign-in only when PlayerPrefs holds no earlier attempt. The
 * UI calls trigger Authenticate when the user is signed out, while the score and achievement
 * reports return early, or report false, without contacting the service. A successful Authenticate
 * pushes the high score, loads achievements, then restores and saves server data before the
 * caller's callback runs.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameService
{
    [DllImport("__Internal")]
    private static extern void _ReportAchievement(string achievementID, float progress);

    public static void Init(System.Action onIntialized)
    {
        Debug.Log("GameService - Init()");

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
        .EnableSavedGames()
        .Build();

        PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:

        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();

        // The key is written as 1 or 0 after any attempt, so later launches skip the sign-in
        // prompt even if the first attempt failed.
        if (!PlayerPrefs.HasKey("GameServiceAuthenticated"))
        {
            Social.localUser.Authenticate((bool success) => {
                if (success)
                {
                    PlayerPrefs.SetInt("GameServiceAuthenticated", 1);
                    Debug.Log("GameService - Init() : Authentication check complete, user is authenticated.");
                    Achievements.LoadAchievements();
                }
                else
                {
                    PlayerPrefs.SetInt("GameServiceAuthenticated", 0);
                    Debug.Log("GameService - Init() : Authentication check complete, user is not authenticated.");
                }

                // The init callback runs after either outcome, and on the skip path below as well.
                onIntialized.Invoke();
            });
        }
        else
        {
            Debug.Log("GameService - Init() : Skip authentication check, user is either authenticated or previously canceled.");
            onIntialized.Invoke();
        }
    }

    public static void Authenticate(System.Action onAuthenticated)
    {
        // On success the callback is handed to ServerAssistant.Save as its completion, so it waits
        // for the restore and save; on failure it runs at once.
        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                UpdateHighscore(ScoreKeeper.Highscore);
                Achievements.LoadAchievements();

                LANTAVAN.Server.ServerAssistant.Restore(() =>
                {
                    LANTAVAN.Server.ServerAssistant.Save(onAuthenticated);
                });
            }
            else
            {
                if (onAuthenticated != null)
                {
                    onAuthenticated.Invoke();
                }
            }
        });
    }

    public static void ShowAchievements()
    {
        if (!Social.localUser.authenticated)
        {
            // Authenticate calls back on failure too, so the achievements UI is requested whether
            // or not sign-in succeeded.
            Authenticate(Social.ShowAchievementsUI);
        }
        else
        {
            Social.ShowAchievementsUI();
        }
    }

    public static void UpdateHighscore(ObscuredInt score)
    {
        // Signed-out users are skipped silently; a later successful Authenticate reports
        // ScoreKeeper.Highscore itself.
        if (!Social.localUser.authenticated)
        {
            return;
        }

        Social.ReportScore(score, "LEADERBOARD_ID_PLACEHOLDER", (bool success) =>
        {
            Debug.Log("Updated highscore " + success);
        });
    }

    public static void ShowLeadberboards()
    {
        if (!Social.localUser.authenticated)
        {
            Authenticate(() =>
            {
                // Rechecked because Authenticate's callback also runs after a failed sign-in.
                if (!Social.localUser.authenticated) return;

                // The leaderboard achievement is unlocked on every opening of the leaderboard, on
                // both paths.
                Achievements.UnlockAchievement(Achievements.Id.Leaderboard);
                Social.ShowLeaderboardUI();
            });
        }
        else
        {
            Achievements.UnlockAchievement(Achievements.Id.Leaderboard);
            Social.ShowLeaderboardUI();
        }
    }

    /// <summary>
    /// Progress follows the Social API's percentage scale, so the default of 100 reports the
    /// achievement as complete.
    /// </summary>
    public static void ReportAchievement(string id, double progress = 100, System.Action<bool> callback = null)
    {
        if (!Social.localUser.authenticated)
        {
            // Signed out, the callback gets false immediately and nothing is sent.
            if (callback != null) callback(false);
            return;
        }

        Social.ReportProgress(id, progress, (bool success) =>
        {
            if (success)
            {
                Debug.Log("Reported progress on achievement " + id);
            }
            if (callback != null) callback(success);
        });
    }

    public static void LoadAchievements(System.Action<IAchievement[]> callback)
    {
        Social.LoadAchievements(callback);
    }
}
