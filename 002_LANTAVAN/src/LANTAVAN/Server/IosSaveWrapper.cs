/*
 * Stores and loads save data through iCloudManager's key-value calls. Init subscribes to the
 * manager's init and data-received events before starting it. The init event records whether setup
 * succeeded, which Authenticated returns, and then runs the stored init callback. Load keeps its
 * callback in a single field and requests the key; the result arrives later through the
 * data-received event.
 */
using UnityEngine;

using System;


namespace LANTAVAN.Server
{
	public class IosSaveWrapper : IServer
	{
		private bool _initialized;
		private Action<ServerResult<byte[]>> _onLoadComplete;

		private Action _onInitComplete;

		/// <summary>
		/// Initialization... maybe log the user in, idk?
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void Init(Action callback)
		{
			iCloudManager.OnCloundInitAction += OnCloundInitAction;
			iCloudManager.OnCloudDataReceivedAction += OnCloudDataReceivedAction;
			
			iCloudManager.Instance.init();
			
			Debug.Log("IosSaveWrapper - Initialized.");
			
			if (callback != null)
			{
				// The callback is not run here; it is stored until the init event fires.
				_onInitComplete = callback;
			}
		}

		private void OnCloundInitAction(ISN_Result result)
		{
			if(result.IsSucceeded) 
			{
				_initialized = true;
			} else 
			{
				_initialized = false;
			}

			if (_onInitComplete != null)
			{
				_onInitComplete();
			}
		}

		private void OnCloudDataReceivedAction (iCloudData data)
		{
			ServerResult<byte[]> response = new ServerResult<byte[]> ();

			if (data.IsEmpty)
			{
				Debug.Log("IosSaveWrapper - Load() : Failed to load user data from the server, data is empty.");
				response.isSuccessful = false;
				response.error = "iCloud returned empty data object.";
			}
			else
			{
				Debug.Log("IosSaveWrapper - Load() : Successfully loaded user data from the server.");
				response.isSuccessful = true;
				response.payload = data.bytesValue;
			}

			// Only the most recent Load callback is kept, so a later Load replaces an earlier one
			// that is still waiting.
			if (_onLoadComplete != null)
			{
				_onLoadComplete(response);
			}
		}

		/// <summary>
		/// Check if the user is fully and properly authenticated against their gamer service.
		/// </summary>
		/// <returns><c>true</c>, if authenticated was good, <c>false</c> otherwise.</returns>
		public bool Authenticated()
		{
			return _initialized;
		}

		public void Save (string fileName, byte[] data, Action<ServerResult> callback)
		{
			Debug.Log("IosSaveWrapper - Save() : Attempting to save user data to the server.");
			iCloudManager.Instance.setData(fileName, data);

			// Success is reported as soon as setData is called; no confirmation from iCloud is
			// awaited.
			ServerResult response = new ServerResult ();
			response.isSuccessful = true;
			callback(response);
		}

		public ServerResult<byte[]> Load(string fileName)
		{
			throw new NotImplementedException ();
		}

		public void Load (string fileName, Action<ServerResult<byte[]>> callback)
		{
			Debug.Log("IosSaveWrapper - Load() : Attempting to load user data from the server.");

			_onLoadComplete = callback;
			iCloudManager.Instance.requestDataForKey(fileName);
		}
	}
}
