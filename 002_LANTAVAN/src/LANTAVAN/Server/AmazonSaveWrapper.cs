using UnityEngine;

using System;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace LANTAVAN.Server
{
	public class AmazonSaveWrapper : IServer
	{

		/// <summary>
		/// Initialization... maybe log the user in, idk?
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void Init(Action callback)
		{
			Debug.Log("AmazonSaveWrapper - Initialized.");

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
			return false;
		}

		public void Save(string fileName, byte[] state, Action<ServerResult> callback)
		{
			throw new NotImplementedException();
		}

		public ServerResult<byte[]> Load(string fileName)
		{
			throw new NotImplementedException();
		}

		public void Load(string fileName, Action<ServerResult<byte[]>> callback)
		{
			throw new NotImplementedException();
		}
	}
}
