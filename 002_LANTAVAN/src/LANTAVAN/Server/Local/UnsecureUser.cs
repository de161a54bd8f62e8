/*
 * Plain-int mirror of User, filled from it by Populate. hammersOwned is copied into a new list,
 * but savedTimes and questIndices are assigned by reference, so both objects share those
 * dictionaries.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using CodeStage.AntiCheat.ObscuredTypes;

namespace LANTAVAN.Server.Local
{
	public class UnsecureUser
	{
		[SerializeField]
		public int highScore;

		[SerializeField]
		public int currency;

		[SerializeField]
		public List<int> hammersOwned;

		[SerializeField]
		public bool showAds;

		[SerializeField]
		public int equippedHammer;

		[SerializeField]
		public int freeGiftIndex;

		[SerializeField]
		public int questIndex;

		[SerializeField]
		public int gamesPlayed;

		[SerializeField]
		public Dictionary<string, DateTime> savedTimes;

		[SerializeField]
		public Dictionary<string, int> questIndices;

		[SerializeField]
		public int bombs;

		[SerializeField]
		public int slowmo;

		/// <summary>
		/// Returns this, so the call can be chained right after construction; hammersOwned on the
		/// source must be non-null.
		/// </summary>
		public UnsecureUser Populate(User secureUser)
		{
			highScore = secureUser.highScore;

			currency = secureUser.currency;

			hammersOwned = new List<int> ();
			for (int i = 0; i < secureUser.hammersOwned.Count; ++i)
			{
				hammersOwned.Add(secureUser.hammersOwned[i]);
			}

			showAds = secureUser.showAds;

			equippedHammer = secureUser.equippedHammer;

			freeGiftIndex = secureUser.freeGiftIndex;

			questIndex = secureUser.questIndex;

			gamesPlayed = secureUser.gamesPlayed;

			// A change made to this dictionary through either object is seen by both.
			savedTimes = secureUser.savedTimes;

			questIndices = secureUser.questIndices;

			bombs = secureUser.bombs;
			slowmo = secureUser.slowmo;

			return this;
		}
    }
}
