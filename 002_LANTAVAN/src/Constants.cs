/*
 * Gathers notification text and the game's coin, cost and life amounts in one static class. The
 * numbers are ObscuredInt from the anti-cheat library. ObscuredInt is a struct, not a primitive,
 * so these values must be static readonly rather than const.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public static class Constants
{
    // notifications ==========================================
    #region notifications
    public const string NOTIFICATION_TITLE = "Free Gift Ready!";
    public const string NOTIFICATION_TEXT = "Return to Hammer Time to claim your free gift!";
    #endregion

    // upgrades ==========================================
    #region upgrades
    public static readonly ObscuredInt PRIZE_COST = 500;
    public static readonly ObscuredInt LIVES = 3;
    public static readonly ObscuredInt COINS_FOR_CART = 10;
    public static readonly ObscuredInt COINS_FOR_AD = 100;
    #endregion

    // milestone coins ==========================================
    #region treasure chests
    public static readonly ObscuredInt BONUS_COINS_WITH_OFFER = 500;
    public static readonly ObscuredInt BONUS_COINS_WITH_PREVIEW = 1500;
    #endregion
}
