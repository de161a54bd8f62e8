using UnityEngine;

using System;

using CodeStage.AntiCheat.ObscuredTypes;

using LANTAVAN.Server.Local;

namespace LANTAVAN.Server
{
	/// <summary>
	/// Static access point for the loaded player profile held in LocalUser, which must be set
	/// before any other member is used. Each mutator changes LocalUser and then calls
	/// ServerAssistant.Save with the caller's callback. Where a request changes nothing, the
	/// callback runs directly instead, so it still signals completion. Currency changes also raise
	/// CurrencyUpdatedEvent with the new balance before saving.
	/// </summary>
	public class UserAssistant
	{
		private static bool _shownAuthPopup = false;

		public delegate void CurrencyUpdate(ObscuredInt newCurrency);
		public static event CurrencyUpdate CurrencyUpdatedEvent;

		public static User LocalUser
		{
			get;
			set;
		}

		public static void SetHighScore(int score, Action callback = null)
		{
			// Only a strictly higher score is stored and sent to GameService; for example, 50
			// against a stored 50 saves nothing.
			if (score > LocalUser.highScore)
			{
				LocalUser.highScore = score;
				GameService.UpdateHighscore(score);
				ServerAssistant.Save(callback);
			}
			else if (callback != null)
			{
				callback();
			}
		}

		public static void AddHammer(int id, Action callback = null)
		{
			// A repeated id is ignored, so each hammer id appears once in the list.
			if (!LocalUser.hammersOwned.Contains(id))
			{
				LocalUser.hammersOwned.Add(id);
				ServerAssistant.Save(callback);
			}
			else if (callback != null)
			{
				callback();
			}
		}

		public static void SetEquippedHammer(int hammerId, Action callback = null)
		{
			LocalUser.equippedHammer = hammerId;
			ServerAssistant.Save(callback);
		}

		public static bool DisplayAds()
		{
			return LocalUser.showAds;
		}

		public static void DisableAds(Action callback = null)
		{
			if (DisplayAds())
			{
				LocalUser.showAds = false;
				ServerAssistant.Save(callback);
			}
			else if (callback != null)
			{
				callback();
			}
		}

		public static int GetCharactersOwnedCount()
		{
			return LocalUser.hammersOwned.Count;
		}

		public static bool CheckCharacterOwned(int id)
		{
			return LocalUser.hammersOwned.Contains(id);
		}

		public static void SetFreeGiftIndex(int index, Action callback = null)
		{
			Debug.Log("setting index: " + LocalUser.freeGiftIndex + " " + index);
			LocalUser.freeGiftIndex = index;
			ServerAssistant.Save(callback);
		}

		public static void SetQuestIndex(int index, Action callback = null)
		{
			LocalUser.questIndex = index;
			ServerAssistant.Save(callback);
		}

		/// <summary>
		/// Adds the entry or overwrites it; questIndices must already be non-null, since this
		/// method never creates it.
		/// </summary>
		public static void SetQuestIndices(string questName, int index, Action callback = null)
		{
			if (LocalUser.questIndices.ContainsKey(questName))
			{
				LocalUser.questIndices[questName] = index;
			}
			else
			{
				LocalUser.questIndices.Add(questName, index);
			}

			ServerAssistant.Save(callback);
		}

		/// <summary>
		/// Uses the same add-or-overwrite pattern as SetQuestIndices, applied to savedTimes, which
		/// must also be non-null.
		/// </summary>
		public static void SetTime(string entryName, DateTime newTime, Action callback = null)
		{
			if (LocalUser.savedTimes.ContainsKey(entryName))
			{
				LocalUser.savedTimes[entryName] = newTime;
			}
			else
			{
				LocalUser.savedTimes.Add(entryName, newTime);
			}

			ServerAssistant.Save(callback);
		}

		public static void CreditCurrency(int amount, Action callback = null)
		{
			// No balance or sign check is made here; amount is added as given.
			LocalUser.currency += amount;

			if (CurrencyUpdatedEvent != null)
			{
				CurrencyUpdatedEvent(LocalUser.currency);
			}

			ServerAssistant.Save(callback);
		}

		public static void DebitCurrency(int amount, Action callback = null)
		{
			// An insufficient balance leaves currency untouched and raises no event, but the
			// callback still runs, so callers cannot tell a refused debit from a saved one. With 5
			// held, debiting 7 changes nothing.
			if (LocalUser.currency >= amount)
			{
				LocalUser.currency -= amount;

				if (CurrencyUpdatedEvent != null)
				{
					CurrencyUpdatedEvent(LocalUser.currency);
				}

				ServerAssistant.Save(callback);
			}
			else if (callback != null)
			{
				callback();
			}
		}
	}
}
