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
			highScore = (ObscuredInt)Mathf.Max(altUser.highScore, highScore);

			// On a collision, take the higher currency amount.
			currency = (ObscuredInt)Mathf.Max(altUser.currency, currency);

			if (!altUser.showAds)
			{
				showAds = false;
			}

			hammersOwned = hammersOwned.Union(altUser.hammersOwned).ToList();

			// On a collision, take the higher games played count.
			gamesPlayed = (ObscuredInt)Mathf.Max(altUser.gamesPlayed, gamesPlayed);

			bombs = (ObscuredInt)Mathf.Max(altUser.bombs, bombs);
			slowmo = (ObscuredInt)Mathf.Max(altUser.slowmo, slowmo);

			if (freeGiftIndex < altUser.freeGiftIndex)
			{

				freeGiftIndex = altUser.freeGiftIndex;
				savedTimes = altUser.savedTimes ?? savedTimes;
				questIndices = altUser.questIndices ?? questIndices;
				questIndex = altUser.questIndex;
			}

			return this;
		}

		public User Populate(UnsecureUser unsecureUser)
		{
			highScore = (ObscuredInt)unsecureUser.highScore;

			currency = (ObscuredInt)unsecureUser.currency;

			hammersOwned = new List<ObscuredInt> ();
			for (int i = 0; i < unsecureUser.hammersOwned.Count; ++i)
			{
				hammersOwned.Add((ObscuredInt) unsecureUser.hammersOwned[i]);
			}

			showAds = unsecureUser.showAds;

			equippedHammer = (ObscuredInt)unsecureUser.equippedHammer;

			freeGiftIndex = (ObscuredInt)unsecureUser.freeGiftIndex;

			questIndex = (ObscuredInt)unsecureUser.questIndex;

			gamesPlayed = (ObscuredInt)unsecureUser.gamesPlayed;

			savedTimes = unsecureUser.savedTimes;

			questIndices = unsecureUser.questIndices;

			bombs = (ObscuredInt)unsecureUser.bombs;
			slowmo = (ObscuredInt)unsecureUser.slowmo;

			return this;
		}
    }
}
