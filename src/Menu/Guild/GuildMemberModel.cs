/*
 * Models another guild member by adding a guild position, support point and rolled flag to the
 * friend data it inherits. LoadMembershipUpdate asks the server to change this member's position
 * and changes Position locally only after a successful response.
 */
using VELBEVEX;
using VELBEVEX.Network;
using static VELBEVEX.Network.CommonGuild;
using System;
using UniRx;

namespace Marine.Menu.Guild
{
	/// <summary>
	/// (自分以外の)ギルドメンバー情報モデル
	/// </summary>
	public class GuildMemberModel : FriendModel
	{
		// コンストラクタ
		public GuildMemberModel(GuildMemberData data)
		{
			// Position is cast from the raw number without a range check.
			Position = (GuildMemberPosition)data.Position;
			SupportPoint = data.SupportPoint;
			IsRolled = data.IsRolled;
		}

		public GuildMemberPosition Position { get; private set; }

		public int SupportPoint { get; private set; }

		public bool IsRolled { get; private set; }

		public void UpdatePosition(GuildMemberPosition position)
		{
			this.Position = position;
		}

		public void LoadMembershipUpdate(GuildMemberPosition position, ConnectCompletedDelegate onCompleted, Action onError)
		{
			if (NetworkManager.Config.IsConnectServer)
			{
				// The request carries FriendCode and the position's GetHashCode value.
				new VELBEVEX.Network.GuildMembershipUpdate(FriendCode, position.GetHashCode())
					.OnRequestAsObservable()
					.Subscribe(
						response =>
						{
							// Position changes only here, after the server accepts the update.
							UpdatePosition(position);

							// 完了通知
							onCompleted();
						},
						(Exception ex) =>
						{
							NetworkException networkException = (NetworkException)ex;

							if (networkException.ErrorLevel == ErrorLevel.Others)
							{
								// On error the local position is left unchanged and onError tells
								// the caller that the change failed.
								PopupWindowManager.NetworkError(networkException.Message, null);

							}
							// onError runs after every failure, whatever the error level and
							// whether or not a popup was shown.
							if (onError != null)
							{
								onError();
							}
						});
			}
			else
			{
				// When offline, onCompleted runs but Position is left unchanged.
				onCompleted();
			}
		}
	}
}
