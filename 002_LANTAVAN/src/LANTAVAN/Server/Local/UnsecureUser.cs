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

		public UnsecureUser Populate(User secureUser)
		{
			highScore = (int) secureUser.highScore;

			currency = (int) secureUser.currency;

			hammersOwned = new List<int> ();
			for (int i = 0; i < secureUser.hammersOwned.Count; ++i)
			{
				hammersOwned.Add((int) secureUser.hammersOwned[i]);
			}

			showAds = secureUser.showAds;

			equippedHammer = (int) secureUser.equippedHammer;

			freeGiftIndex = (int) secureUser.freeGiftIndex;

			questIndex = (int) secureUser.questIndex;

			gamesPlayed = (int) secureUser.gamesPlayed;

			savedTimes = secureUser.savedTimes;

			questIndices = secureUser.questIndices;

			bombs = (int)secureUser.bombs;
			slowmo = (int)secureUser.slowmo;

			return this;
		}
    }
}
