/// <summary>
/// Holds constant identifiers for the game's achievements, plus its package name, so callers use a
/// named constant instead of repeating string literals. Because each value is a const string, it
/// can also be used in switch cases and attribute arguments. Each identifier must stay unique and
/// match what the game service expects.
/// </summary>
public static class GPGSIds
{
    public const string achievement_collector = "ACHIEVEMENT_ID_PLACEHOLDER";
    public const string achievement_first_clear = "ACHIEVEMENT_ID_FIRST_CLEAR";
    public const string achievement_full_charge = "ACHIEVEMENT_ID_FULL_CHARGE";
    public const string achievement_ball_20 = "ACHIEVEMENT_ID_BALL_20";
    public const string achievement_score_50 = "ACHIEVEMENT_ID_SCORE_50";
    public const string achievement_score_100 = "ACHIEVEMENT_ID_SCORE_100";
    public const string achievement_score_200 = "ACHIEVEMENT_ID_SCORE_200";
    public const string achievement_pay_attention = "ACHIEVEMENT_ID_PAY_ATTENTION";
    public const string achievement_test_drive = "ACHIEVEMENT_ID_TEST_DRIVE";
    public const string achievement_hacky_sack = "ACHIEVEMENT_ID_HACKY_SACK";
    public const string achievement_multi_hit = "ACHIEVEMENT_ID_MULTI_HIT";
    public const string achievement_okay = "ACHIEVEMENT_ID_OKAY";
    public const string achievement_special_offer = "ACHIEVEMENT_ID_SPECIAL_OFFER";
    public const string achievement_bird_watching = "ACHIEVEMENT_ID_BIRD_WATCHING";
    public const string achievement_coconuts = "ACHIEVEMENT_ID_COCONUTS";
    public const string achievement_cart_crash = "ACHIEVEMENT_ID_CART_CRASH";
    public const string achievement_weird_error_message = "ACHIEVEMENT_ID_WEIRD_ERROR_MESSAGE";
    public const string achievement_swing_and_miss = "ACHIEVEMENT_ID_SWING_AND_MISS";
    public const string achievement_leaderboard = "ACHIEVEMENT_ID_LEADERBOARD";
    /// <summary>
    /// package_name is the one entry here that is not an achievement identifier.
    /// </summary>
    public const string package_name = "com.lanvavia.hammertime";
}
