/*
 * Saves and loads the bytes as local files through Serializer.FileIO, finishing synchronously.
 * Init runs its callback at once and Authenticated always returns false.
 */
using UnityEngine;

using System;

namespace LANTAVAN.Server
{
	public class MockSaveWrapper : IServer
	{
		/// <summary>
		/// Initialization... maybe log the user in, idk?
		/// </summary>
		public void Init(Action callback)
		{
			Debug.Log("MockSaveWrapper - Initialized.");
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
			ServerResult response = new ServerResult();

			// Any exception from the write becomes a failed result holding the exception message
			// instead of propagating.
			try
			{
				Serializer.FileIO.WriteToDisk(state, fileName, string.Empty);
				response.isSuccessful = true;
				callback(response);
			}
			catch (Exception e)
			{
				response.isSuccessful = false;
				response.error = e.Message;
				callback(response);
			}
		}

		/// <summary>
		/// Synchronous counterpart of the callback Load, doing the same read and returning the
		/// result directly.
		/// </summary>
		public ServerResult<byte[]> Load(string fileName)
		{
			ServerResult<byte[]> response = new ServerResult<byte[]>();

			try
			{
				response.payload = Serializer.FileIO.ReadFromDisk<byte[]>(fileName, string.Empty);
				response.isSuccessful = true;
				return response;
			}
			catch (Exception e)
			{
				response.isSuccessful = false;
				response.error = e.Message;
				return response;
			}
		}

		/// <summary>
		/// Runs its callback before returning, because the read is synchronous.
		/// </summary>
		public void Load(string fileName, Action<ServerResult<byte[]>> callback)
		{
			ServerResult<byte[]> response = new ServerResult<byte[]>();

			try
			{
				response.payload = Serializer.FileIO.ReadFromDisk<byte[]>(fileName, string.Empty);
				response.isSuccessful = true;
				callback(response);
			}
			catch (Exception e)
			{
				response.isSuccessful = false;
				response.error = e.Message;
				callback(response);
			}
		}
	}
}
