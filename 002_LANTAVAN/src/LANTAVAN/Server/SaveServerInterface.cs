/*
 * Defines the save backend contract: Init with a completion callback, an authentication check, a
 * callback Save, and both a synchronous and a callback Load. ServerResult carries the success
 * flag, the error text and, for loads, the payload.
 */
using UnityEngine;

using System;

namespace LANTAVAN.Server
{
	public class ServerError
	{
		public enum Code { FailedToLogin, FailedToSave, FailedToLoad }
	}

	public class ServerResult<T>
	{
		public bool isSuccessful;
		public T payload;
		public string error;
	}

	public class ServerResult
	{
		public bool isSuccessful;
		public string error;
	}

	public interface IServer
	{
        void Init(Action callback);
		bool Authenticated();

		void Save(string fileName, byte[] state, Action<ServerResult> callback);
		ServerResult<byte[]> Load(string fileName);
		void Load(string fileName, Action<ServerResult<byte[]>> callback);
	}
}
