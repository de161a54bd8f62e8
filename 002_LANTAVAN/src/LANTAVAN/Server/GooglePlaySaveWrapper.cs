/*
 * Stores and loads save data as Google Play Games saved games. Save and the callback Load both
 * start by opening the named save through OpenSavedGame, which settles conflicts by keeping the
 * version with the longest playtime. Save then commits the bytes along with the current session
 * playtime from PlayTimeTracker and a timestamped description. Load reads the binary data and
 * wraps it through LoadResult. Outcomes reach the caller as a ServerResult through the supplied
 * callback, and Authenticated reports the social platform's local user state.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace LANTAVAN.Server
{
	public class GooglePlaySaveWrapper : IServer
	{
		private static Action<SelectUIStatus, ISavedGameMetadata> _selectUiCallback;

		/// <summary>
		/// Initialization... maybe log the user in, idk?
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void Init(Action callback = null)
		{
			Debug.Log("GooglePlaySaveWrapper - Initialized.");

			if (callback != null)
			{
				callback();
			}
		}

		/// <summary>
		/// Check if the user is fully and properly authenticated against their gamer service.
		/// </summary>
		/// <returns><c>true</c>, if authenticated was good, <c>false</c> otherwise.</returns>
		public bool Authenticated()
		{
			return Social.localUser.authenticated;
		}

		

		/// <summary>
		/// Opens the platform's saved-game picker, showing up to five saves and allowing both
		/// creation and deletion; only a failed or cancelled selection does anything, which is to
		/// log a warning.
		/// </summary>
		private void ShowSelectUi(Action callback)
		{
			uint maxNumToDisplay = 5;
			bool allowCreateNew = true;
			bool allowDelete = true;

			ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
			savedGameClient.ShowSelectSavedGameUI("Select saved game",
				maxNumToDisplay,
				allowCreateNew,
				allowDelete,
				(SelectUIStatus status, ISavedGameMetadata game) =>
				{
					if (status == SelectUIStatus.SavedGameSelected)
					{
					}
					else
					{
						// handle cancel or error
						Debug.LogWarning("GooglePlaySaveWrapper - ShowSelectUi() : Failed to open saved game via Saved Game UI.");
					}
				});
		}

		/// <summary>
		/// The callback gets either the commit's result or, if opening fails, the open's error
		/// string.
		/// </summary>
		public void Save(string fileName, byte[] state, Action<ServerResult> callback)
		{
			OpenSavedGame(fileName, (ServerResult<ISavedGameMetadata> result) =>
			{
				if (result.isSuccessful)
				{
					// Played time is the time since PlayTimeTracker's Awake, and it matters
					// because OpenSavedGame picks the longest playtime when versions conflict.
					WriteSaveGame(result.payload, state, PlayTimeTracker.TotalSessionPlayTime, callback);
				}
				else
				{
					Debug.LogWarning("GooglePlaySaveWrapper - Save() : Failed to open saved game, aborting write");
					callback(new ServerResult { isSuccessful = false, error = result.error });
				}
			});
		}

		/// <summary>
		/// ReadCacheOrNetwork lets a cached copy satisfy the open; on failure the status name
		/// becomes the error text.
		/// </summary>
		private void OpenSavedGame(string filename, Action<ServerResult<ISavedGameMetadata>> callback)
		{
			ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

			// Conflicting versions are settled automatically in favour of the one with the longest
			// recorded playtime, so the played time written by WriteSaveGame decides which copy
			// wins.
			savedGameClient.OpenWithAutomaticConflictResolution(
				filename,
				DataSource.ReadCacheOrNetwork,
				ConflictResolutionStrategy.UseLongestPlaytime,
				(status, game) =>
				{
					ServerResult<ISavedGameMetadata> response = new ServerResult<ISavedGameMetadata>();

					if (status == SavedGameRequestStatus.Success)
					{
						Debug.Log("GooglePlaySaveWrapper - OpenSavedGame() : Successfully opened save game.");

						response.isSuccessful = true;
						response.payload = game;
						callback(response);
					}
					else
					{
						Debug.Log("GooglePlaySaveWrapper - OpenSavedGame() : Failed to open save game." + status.ToString());

						response.isSuccessful = false;
						response.error = status.ToString();
						callback(response);
					}
				});
		}

		/// <summary>
		/// Commits the bytes together with new metadata, whose description embeds the local
		/// DateTime.Now; a failed status is reported with a fixed message rather than the status
		/// itself.
		/// </summary>
		private void WriteSaveGame(ISavedGameMetadata savedGame,
			byte[] savedData, TimeSpan totalPlaytime, Action<ServerResult> callback)
		{
			ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

			SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();	
			builder = builder
				.WithUpdatedPlayedTime(totalPlaytime)
				.WithUpdatedDescription("Saved game at " + DateTime.Now);

			SavedGameMetadataUpdate updatedMetadata = builder.Build();

			savedGameClient.CommitUpdate(savedGame, updatedMetadata, savedData, (SavedGameRequestStatus status, ISavedGameMetadata game) =>
				{
					ServerResult response = new ServerResult();

					if (status == SavedGameRequestStatus.Success)
					{
						response.isSuccessful = true;
						callback(response);
					}
					else
					{
						response.isSuccessful = false;
						response.error = "Failed to write data to the server.";
						callback(response);
					}
				});
		}

		public ServerResult<byte[]> Load(string fileName)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// The open and the read are chained, so ReadBinaryData runs only on a successfully opened
		/// save, and an open failure is passed back with the open's error.
		/// </summary>
		public void Load(string fileName, Action<ServerResult<byte[]>> callback)
		{
			ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

			OpenSavedGame(fileName, (ServerResult<ISavedGameMetadata> result) =>
			{
				if (result.isSuccessful)
				{
					savedGameClient.ReadBinaryData(result.payload, (SavedGameRequestStatus status, byte[] data) => 
						{
							LoadResult(status, data, callback);
						});
				}
				else
				{
					Debug.LogWarning("GooglePlaySaveWrapper - Load() : Failed to open saved game, aborting write");
					callback(new ServerResult<byte[]> { isSuccessful = false, error = result.error });
				}
			});
		}

		/// <summary>
		/// Turns a read status into a ServerResult: on success the payload is the raw bytes, and on
		/// failure the result carries only a fixed message.
		/// </summary>
		private void LoadResult(SavedGameRequestStatus status, byte[] data, Action<ServerResult<byte[]>> callback)
		{
			ServerResult<byte[]> response = new ServerResult<byte[]> ();

			if (status == SavedGameRequestStatus.Success)
			{
				response.isSuccessful = true;
				response.payload = data;
				callback (response);
			} else
			{
				response.isSuccessful = false;
				response.error = "Failed to write data to the server.";
				callback (response);
			}
		}
	}
}
