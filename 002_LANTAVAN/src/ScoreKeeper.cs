/*
 * Gives static access to the run's score and lives and to the user's coins, high score, bombs and
 * slow-motion. Score and Lives are held here and raise their events on every set. Coins and high
 * score are read from and passed to UserAssistant. Bombs and slow-motion are written onto the
 * local user, announced with the stored value, then saved through ServerAssistant.
 * CartCoinsCollected is a plain counter with no event.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using LANTAVAN.Server;

public class ScoreKeeper
{
    private static ObscuredInt _score;
    public static ObscuredInt _lives;
    /// <summary>
    /// Listeners get the new value, and each event fires on every set, even when the value is
    /// unchanged.
    /// </summary>
    public static event IntUpdated OnScoreUpdated;
    public static event IntUpdated OnLivesUpdated;
    public static event IntUpdated OnBombsUpdated;
    public static event IntUpdated OnSlowMoUpdated;
    public static ObscuredInt Score
    {
        get
        {
            return _score;
        }
        set
        {
            _score = value;
            if (OnScoreUpdated != null)
            {
                OnScoreUpdated(_score);
            }
        }
    }
    public static ObscuredInt Highscore
    {
        get
        {
            return UserAssistant.LocalUser.highScore;
        }
        set
        {
            // The new value goes to the game service and the user record without being compared
            // with the old one, so callers decide whether it is higher.
            GameService.UpdateHighscore(value);
            UserAssistant.SetHighScore(value);

        }
    }
    public static ObscuredInt Coins
    {
        get
        {
            return UserAssistant.LocalUser.currency;
        }
    }
    public static void CreditCoins(ObscuredInt amount)
    {
        UserAssistant.CreditCurrency(amount);
    }
    public static void DebitCoins(ObscuredInt amount)
    {
        UserAssistant.DebitCurrency(amount);
    }
    private static int _coinsCollected = 0;
    public static int CartCoinsCollected
    {
        get
        {
            return ScoreKeeper._coinsCollected;
        }
        set
        {
            ScoreKeeper._coinsCollected = value;
        }
    }
    public static ObscuredInt Lives
    {
        get
        {
            return _lives;
        }
        set
        {
            _lives = value;
            if (OnLivesUpdated != null)
            {
                OnLivesUpdated(_lives);
            }
        }
    }
    public static ObscuredInt Bombs
    {
        get
        {
            return UserAssistant.LocalUser.bombs;
        }
        set
        {
            UserAssistant.LocalUser.bombs = value;
            if (OnBombsUpdated != null)
            {
                OnBombsUpdated(UserAssistant.LocalUser.bombs);
            }
            // Every set is followed by a save.
            ServerAssistant.Save();
        }
    }
    public static ObscuredInt SlowMo
    {
        get
        {
            return UserAssistant.LocalUser.slowmo;
        }
        set
        {
            UserAssistant.LocalUser.slowmo = value;
            if (OnSlowMoUpdated != null)
            {
                OnSlowMoUpdated(UserAssistant.LocalUser.slowmo);
            }
            ServerAssistant.Save();
        }
    }
}
