/*
 * Decides when to show a cross-promotion, using a counter kept in PlayerPrefs. Increment adds to
 * it; SpawnIfReady shows a promotion and resets the counter once it reaches a random threshold of
 * 1 to 3. ForceSpawn shows one at once.
 */
using UnityEngine;

public static class CrossPromoBalancer
{
    // constants ==========
    private const int _SPAWN_AFTER_MIN = 1;
    private const int _SPAWN_AFTER_MAX = 3;

    // since last seen properties ==========
    public static int SinceLastSeen
    {
        get
        {
            return PlayerPrefs.GetInt( "CrossPromo_SinceLastSeen", -1 );
        }
        private set
        {
            PlayerPrefs.SetInt( "CrossPromo_SinceLastSeen", value );
        }
    }  

    // spawn if ready ==========
    public static void SpawnIfReady()
    {
        int n = SinceLastSeen;

        // A missing key reads as -1. This call only seeds the counter at 3, so the next call meets
        // any threshold.
        if ( n < 0 )
        {
            SinceLastSeen = 3;
            return;
        }

        // Integer Random.Range excludes its maximum, hence the +1.
        int requirement = Random.Range( _SPAWN_AFTER_MIN , _SPAWN_AFTER_MAX + 1 );

        if ( n >= requirement )
        {
            SinceLastSeen = 0;
            CrossPromotions.ShowRandom();
        }
    }

    public static void ForceSpawn()
    {
        SinceLastSeen = 0;
        CrossPromotions.ShowRandom();
    }

    // increment counter ==========
    public static void Increment()
    {
        SinceLastSeen++;
    }
}
