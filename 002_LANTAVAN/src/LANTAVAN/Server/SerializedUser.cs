using UnityEngine;


using CodeStage.AntiCheat.ObscuredTypes;

using LANTAVAN.Server.Local;

namespace LANTAVAN.Server
{
	/// <summary>
	/// An object to serialize the User object.
	/// </summary>
	public class SerializedUser : MonoBehaviour
	{
		[SerializeField]
		public User localUser;

		[SerializeField]
		public ObscuredInt[] hammersOwned;
	}
}
