// Stand-in for the Google Play services Java bindings (Com.Google.Android.Gms) that the game's player-stats
// interfaces name: the types only, as nothing calls them.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public interface GoogleApiClient { }
    public interface PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject { }
}
