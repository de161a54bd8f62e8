using System.Collections.Generic;
using LANTAVAN.Server;

/// <summary>
/// How far the player has come: games played, kept in the saved player, and the slides the end
/// screens of the first games must show.
/// </summary>
public static class Progression
{
    /// <summary>
    /// The first games each bring in one slide, in this order. Later games leave the choice to
    /// OverlayVendor.
    /// </summary>
    private static readonly OverlayType[] _introductions =
    {
        OverlayType.FreeGift,
        OverlayType.Quest,
        OverlayType.PrizeWon,
        OverlayType.EarnCoins,
        OverlayType.HammerPreviewOverlay
    };

    public static int GamesPlayed
    {
        get { return UserAssistant.LocalUser.gamesPlayed; }
        set
        {
            UserAssistant.LocalUser.gamesPlayed = value;
            ServerAssistant.Save();
        }
    }

    /// <summary>
    /// The slides this game's end screen must show. GamesPlayed already counts the game that ended.
    /// </summary>
    public static List<OverlayType> GetCurrentOverlays()
    {
        List<OverlayType> overlays = new List<OverlayType>();
        int game = GamesPlayed - 1;

        if (game >= 0 && game < _introductions.Length)
        {
            overlays.Add(_introductions[game]);
        }

        return overlays;
    }

    public static bool HasDeterminedOverlays
    {
        get { return GetCurrentOverlays().Count > 0; }
    }
}
