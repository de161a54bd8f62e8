/*
 * Interfaces for loading player statistics. Stats.loadPlayerStats takes a client and a flag and
 * returns a pending result. Stats_LoadPlayerStatsResult is a Result that yields a PlayerStats with
 * session, spending and recency figures.
 */
using UnityEngine;


/*! \cond PRIVATE */
namespace Com.Google.Android.Gms.Games.Stats {
	public interface PlayerStats {
	float getAverageSessionLength();
		int getDaysSinceLastPlayed();
		int getNumberOfPurchases();
		int getNumberOfSessions();
		float getSessionPercentile();
		float getSpendPercentile();
	}

}

namespace Com.Google.Android.Gms.Games.Stats {
	public interface Stats {
	Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(
			Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1,
			bool arg_bool_2);
	}

}

namespace Com.Google.Android.Gms.Games.Stats {
	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result {
		PlayerStats getPlayerStats();
	}

}

/*! \endcond */
