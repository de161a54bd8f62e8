/*
 * Profile of one player, with its counters kept as ObscuredInt. Merge combines this profile with
 * another copy in place and returns this. Populate fills it from an UnsecureUser and is the
 * reverse of UnsecureUser.Populate.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Linq;

using CodeStage.AntiCheat.ObscuredTypes;

namespace LANTAVAN.Server.Local
{
	[System.Serializable]
	public class User
	{
		[SerializeField]
		public ObscuredInt highScore;

		[SerializeField]
		public ObscuredInt currency;

		[SerializeField]
		public List<ObscuredInt> hammersOwned;

		[SerializeField]
		public bool showAds;

		[SerializeField]
		public ObscuredInt equippedHammer;

		[SerializeField]
		public ObscuredInt freeGiftIndex;

		[SerializeField]
		public ObscuredInt questIndex;

		[SerializeField]
		public ObscuredInt gamesPlayed;

		[SerializeField]
		public Dictionary<string, DateTime> savedTimes;

		[SerializeField]
		public Dictionary<string, int> questIndices;

		[SerializeField]
		public ObscuredInt bombs;

		[SerializeField]
		public ObscuredInt slowmo;

		public User Merge(User altUser)
		{
			// On a collision, take the higher score between the two profiles.
			highScore = Mathf.Max(altUser.highScore, highScore);

			// On a collision, take the higher currency amount.
			currency = Mathf.Max(altUser.currency, currency);

			// Ads stay on only if both profiles show them; once either has disabled them, the
			// merged profile keeps them off.
			if (!altUser.showAds)
			{
				showAds = false;
			}

			// Owned hammers become the union of both lists, so hammersOwned must be non-null on
			// both profiles.
			hammersOwned = hammersOwned.Union(altUser.hammersOwned).ToList();

			// On a collision, take the higher games played count.
			gamesPlayed = Mathf.Max(altUser.gamesPlayed, gamesPlayed);

			bombs = Mathf.Max(altUser.bombs, bombs);
			slowmo = Mathf.Max(altUser.slowmo, slowmo);

			// The gift index decides whose timed entries and quest progress win. For example, an
			// own index of 2 against the other's 3 takes the other's savedTimes, questIndices and
			// questIndex, while equal indices keep this profile's values. equippedHammer is never
			// merged.
			if (freeGiftIndex < altUser.freeGiftIndex)
			{

				freeGiftIndex = altUser.freeGiftIndex;
				// A null dictionary on the other profile leaves this profile's dictionary in
				// place.
				savedTimes = altUser.savedTimes ?? savedTimes;
				questIndices = altUser.questIndices ?? questIndices;
				questIndex = altUser.questIndex;
			}

			return this;
		}

		public User Populate(UnsecureUser unsecureUser)
		{
			highScore = unsecureUser.highScore;

			currency = unsecureUser.currency;

			hammersOwned = new List<ObscuredInt> ();
			for (int i = 0; i < unsecureUser.hammersOwned.Count; ++i)
			{
				hammersOwned.Add(unsecureUser.hammersOwned[i]);
			}

			showAds = unsecureUser.showAds;

			equippedHammer = unsecureUser.equippedHammer;

			freeGiftIndex = unsecureUser.freeGiftIndex;

			questIndex = unsecureUser.questIndex;

			gamesPlayed = unsecureUser.gamesPlayed;

			savedTimes = unsecureUser.savedTimes;

			questIndices = unsecureUser.questIndices;

			bombs = unsecureUser.bombs;
			slowmo = unsecureUser.slowmo;

			return this;
		}
    }
}
