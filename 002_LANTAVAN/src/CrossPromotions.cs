/*
 * Holds a fixed table of promotions, each giving a name, a sprite path under Resources and
 * per-platform store links, plus static helpers that pick one and pass it to CrossPromoUi.Show.
 * GetPromotion clamps any index into range, and the random and indexed Show helpers both go
 * through it. GetPlatformUrl reads only the Android link, so the other platform fields are not
 * used by the shown code.
 */
using UnityEngine;

/// <summary>
/// A value type: each lookup returns a copy, and a default instance has every string null.
/// </summary>
public struct CrossPromotion
{
    public string name;
    /// <summary>
    /// Path of the sprite under a Resources folder; CrossPromoUi.Show skips any promotion where
    /// this is null or empty.
    /// </summary>
    public string resource;

    public string urlFallback;
    public string urlIos;
    public string urlAndroid;
    public string urlWeb;
    public string urlAmazon;
    public string urlWindowsPhone;
    public string urlWindowsStore;
    public string urlOsx;
    public string urlWindows;

    /// <summary>
    /// Returns urlAndroid whatever the running platform; a null or empty value makes
    /// CrossPromoUi.TapPromo open nothing.
    /// </summary>
    public string GetPlatformUrl()
    {
        return urlAndroid;
    }
}

public static class CrossPromotions
{
    /// <summary>
    /// Each of the four entries sets name, resource and the fallback, iOS and Android links, and
    /// leaves every other platform link empty.
    /// </summary>
    static CrossPromotion[] _promotions = new CrossPromotion[] {
        new CrossPromotion()
        {
            name = "Sky Hoppers",
            resource = "C_SkyHoppers",
            urlFallback = "https://play.google.com/store/apps/details?id=com.lanvavia.skyhoppers",

            urlIos = "https://itunes.apple.com/app/id1057391061",
            urlAndroid = "https://play.google.com/store/apps/details?id=com.lanvavia.skyhoppers",

            urlWeb = string.Empty,
            urlAmazon = string.Empty,
            urlWindowsPhone = string.Empty,
            urlWindowsStore = string.Empty,
            urlOsx = string.Empty,
            urlWindows = string.Empty,
        },
        new CrossPromotion()
        {
            name = "Forest Home",
            resource = "C_ForestHome",
            urlFallback = "https://play.google.com/store/apps/details?id=com.lanvavia.foresthome",

            urlIos = "https://itunes.apple.com/us/app/forest-home/id959810908",
            urlAndroid = "https://play.google.com/store/apps/details?id=com.lanvavia.foresthome",

            urlWeb = string.Empty,
            urlAmazon = string.Empty,
            urlWindowsPhone = string.Empty,
            urlWindowsStore = string.Empty,
            urlOsx = string.Empty,
            urlWindows = string.Empty,
        },
        new CrossPromotion()
        {
            name = "Mini Motor Racing",
            resource = "C_MiniMotorRacing",
            urlFallback = "https://play.google.com/store/apps/details?id=com.lanvavia.minimoto",

            urlIos = "https://itunes.apple.com/us/app/mini-motor-racing/id426860241",
            urlAndroid = "https://play.google.com/store/apps/details?id=com.lanvavia.minimoto",

            urlWeb = string.Empty,
            urlAmazon = string.Empty,
            urlWindowsPhone = string.Empty,
            urlWindowsStore = string.Empty,
            urlOsx = string.Empty,
            urlWindows = string.Empty,
        },
        new CrossPromotion()
        {
            name = "Mini Motor WRT",
            resource = "C_MiniMotorWRT",
            urlFallback = "https://play.google.com/store/apps/details?id=com.lanvavia.wrt",

            urlIos = "https://itunes.apple.com/us/app/mini-motor-racing-wrt/id938559570",
            urlAndroid = "https://play.google.com/store/apps/details?id=com.lanvavia.wrt",

            urlWeb = string.Empty,
            urlAmazon = string.Empty,
            urlWindowsPhone = string.Empty,
            urlWindowsStore = string.Empty,
            urlOsx = string.Empty,
            urlWindows = string.Empty,
        },
    };

    /// <summary>
    /// Out-of-range indices are clamped rather than rejected: with four entries, index 7 gives
    /// entry 3 and index -2 gives entry 0.
    /// </summary>
    public static CrossPromotion GetPromotion(int index)
    {
        if (_promotions.Length <= 0)
        {
            // With an empty table a default promotion comes back, which CrossPromoUi.Show then
            // ignores because its resource is null.
            return new CrossPromotion();
        }

        index = Mathf.Clamp(index, 0, _promotions.Length - 1);

        return _promotions[index];
    }

    public static CrossPromotion GetRandomPromotion()
    {
        // The integer Random.Range excludes its upper bound, so with four entries this picks 0 to
        // 3; with none it yields 0 and GetPromotion returns the default.
        return GetPromotion(UnityEngine.Random.Range(0, _promotions.Length));
    }

    public static int GetAvailableAmount()
    {
        return _promotions.Length;
    }

    public static void Show(int index)
    {
        CrossPromoUi.Show(GetPromotion(index));
    }

    public static void ShowRandom()
    {
        CrossPromoUi.Show(GetRandomPromotion());
    }
}
