using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Achievements by number, each with its own game-service id. An unlock is reported to the game
/// service once; the ones the service already has completed are not reported again. Unlocks while
/// signed out wait for the next sign-in.
/// </summary>
public static class Achievements
{
    public static class Id
    {
        public const int Leaderboard = 18;
    }

    private static readonly Dictionary<int, string> _ids = new Dictionary<int, string>
    {
        { 0, GPGSIds.achievement_first_clear },
        { 1, GPGSIds.achievement_full_charge },
        { AchievementDef.BALL_20, GPGSIds.achievement_ball_20 },
        { 3, GPGSIds.achievement_score_50 },
        { 4, GPGSIds.achievement_score_100 },
        { 5, GPGSIds.achievement_score_200 },
        { AchievementDef.PAY_ATTENTION, GPGSIds.achievement_pay_attention },
        { 7, GPGSIds.achievement_test_drive },
        { 8, GPGSIds.achievement_hacky_sack },
        { 9, GPGSIds.achievement_multi_hit },
        { GameCenterAchievement.okay, GPGSIds.achievement_okay },
        { 11, GPGSIds.achievement_special_offer },
        { 12, GPGSIds.achievement_collector },
        { 13, GPGSIds.achievement_bird_watching },
        { 14, GPGSIds.achievement_coconuts },
        { 15, GPGSIds.achievement_cart_crash },
        { GameCenterAchievement.weirdErrorMessage, GPGSIds.achievement_weird_error_message },
        { 17, GPGSIds.achievement_swing_and_miss },
        { Id.Leaderboard, GPGSIds.achievement_leaderboard }
    };

    private static readonly HashSet<string> _reported = new HashSet<string>();
    private static readonly HashSet<string> _unreported = new HashSet<string>();

    public static void UnlockAchievement(int achievement)
    {
        string id;
        if (!_ids.TryGetValue(achievement, out id) || _reported.Contains(id))
        {
            return;
        }

        if (!UnityEngine.Social.localUser.authenticated)
        {
            _unreported.Add(id);
            return;
        }

        _reported.Add(id);
        GameService.ReportAchievement(id);
    }

    /// <summary>
    /// Remembers the achievements the game service has completed, then reports the ones unlocked
    /// while signed out. Called on sign-in.
    /// </summary>
    public static void LoadAchievements()
    {
        GameService.LoadAchievements(achievements =>
        {
            foreach (IAchievement achievement in achievements)
            {
                if (achievement.completed)
                {
                    _reported.Add(achievement.id);
                }
            }

            foreach (string id in _unreported)
            {
                if (_reported.Add(id))
                {
                    GameService.ReportAchievement(id);
                }
            }
            _unreported.Clear();
        });
    }
}

/// <summary>
/// Achievement numbers named by what unlocks them.
/// </summary>
public static class AchievementDef
{
    public const int BALL_20 = 2;
    public const int PAY_ATTENTION = 6;
}

public static class GameCenterAchievement
{
    public const int okay = 10;
    public const int weirdErrorMessage = 16;
}
