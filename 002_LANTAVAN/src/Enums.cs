/// <summary>
/// Small game-wide enums: ball weights, spline control point modes, coin prize sources, overlay
/// kinds, stability achievements and tile layouts.
/// </summary>
public enum BallType { Light, Medium, Heavy }

public enum BezierControlPointMode { Free, Aligned, Mirrored }

public enum CoinPrize { Earn, Quest, Gift }

public enum OverlayType { PrizeWon, RateApp, OfferOverlay, HammerPreviewOverlay, FreeGift, EarnCoins, Quest, RemoveAds }

public enum StabilityAchievements { BirdWatching, Coconuts }

public enum TileType { Seamless, Grouped, Spaced }

/// <summary>
/// Sound effect keys given to AudioManager.PlaySound and Play3DSound. Adding new entries at the end
/// keeps the integer values of the existing ones.
/// </summary>
public enum SoundFX
{
    Button,
    BallLand,
    ScoreUpdated,
    Whoosh,
    HammerLift,
    CoinUpdated,
    HammerClick,
    CastleHit1,
    CastleHit2,
    CastleHit3,
    CartDestroy,
    BallGroan,
    CartRoll,
    FanFare,
    CrateHit1,
    CrateHit2,
    CrateHit3,
    GameOver,
    CashRegister,
    FlagRemove,
    DrumRoll,
    Present,
    Choir,
    WhooshIn,
    WhooshOut,
    Pause,
    UnPause,
    QuestComplete,
    HighscoreIG,
    Highscore,
    HammerTime1,
    HammerTime2,
    HammerTime3,
    HammerTime4
}
