/*
 * Holds the persisted device UUID, plus the user id and password taken from server responses; the
 * private fields are serialized, so they are saved and loaded with the record.
 */
using UnityEngine;

namespace VELBEVEX.Network
{
	/// <summary>
	/// 通信保存データクラス.
	/// </summary>
	public class NetworkSaveData : JsonSaveData<NetworkSaveData>
	{
		[SerializeField]
		string uuid = string.Empty;
		public string UUID
		{
			get
			{
				return uuid;
			}
			set
			{
				uuid = value;
			}
		}

		[SerializeField]
		string userId = string.Empty;
		public string UserId
		{
			get
			{
				return userId;
			}
			set
			{
				userId = value;
			}
		}

		[SerializeField]
		string password = string.Empty;
		public string Password
		{
			get
			{
				return password;
			}
			set
			{
				password = value;
			}
		}

		public bool IsEntry
		{
			get
			{
				// Logged in means both credentials are non-empty, so having only one of them
				// counts as not entered.
				return !string.IsNullOrEmpty(userId) && !string.IsNullOrEmpty(password);
			}
		}
	}
}
