/*
 * Holds the player's guild, the guild the player has applied to, and the latest search results.
 * Each public Load* method sends one request and, on success, calls the SetData overload that
 * matches its response type. That overload builds new GuildModel objects and replaces the old
 * ones, so references held elsewhere keep the old data. Offline, the methods complete at once and
 * leave every property as it was. If LoadIndex has never succeeded, Guild stays null.
 */
using VELBEVEX.Network;
using System;
using System.Linq;
using UniRx;

namespace Marine.Menu.Guild
{
	public class GuildModelManager
	{
		public GuildModel Guild
		{
			get;
			private set;
		}

		/// <summary>
		/// Each name, recommended or top search replaces the whole array with the results of the
		/// latest request.
		/// </summary>
		public GuildModel[] SearchedGuildList
		{
			get;
			private set;
		}

		/// <summary>
		/// Set only by LoadSearchTop.
		/// </summary>
		public GuildModel ApplyingGuild
		{
			get;
			private set;
		}

		private void SetData(VELBEVEX.Network.Guild.ResponseBody.BasicData data)
		{
			// Uses the Guild BasicData constructor, so members, master, roll list and submaster
			// limit are filled.
			this.Guild = new GuildModel(data);
		}

		private void SetData(VELBEVEX.Network.GuildSearchTop.ResponseBody.BasicData data)
		{
			// Besides the applied-to guild, the top search also replaces SearchedGuildList with
			// the recommended guilds.
			this.ApplyingGuild = new GuildModel(data.RequestGuild);
			this.SearchedGuildList = (from x in data.RecommendedGuildList
			select new GuildModel(x)).ToArray<GuildModel>();
		}

		private void SetData(VELBEVEX.Network.GuildSearchName.ResponseBody.BasicData data)
		{
			this.SearchedGuildList = (from x in data.GuildList
			select new GuildModel(x)).ToArray<GuildModel>();
		}

		private void SetData(VELBEVEX.Network.GuildSearchRecommended.ResponseBody.BasicData data)
		{
			this.SearchedGuildList = (from x in data.GuildList
			select new GuildModel(x)).ToArray<GuildModel>();
		}

		public void LoadIndex(long guildId, ConnectCompletedDelegate onCompleted, Action onError)
		{
			if (!NetworkManager.Config.IsConnectServer)
			{
				onCompleted.Invoke();
				return;
			}
			// guildId selects the guild to fetch. On success the previous Guild object is
			// discarded, not updated.
			new VELBEVEX.Network.Guild(guildId).OnRequestAsObservable<VELBEVEX.Network.Guild>().Subscribe(delegate(VELBEVEX.Network.Guild c)
			{
				this.SetData(c.ResponseData);
				onCompleted.Invoke();
			}, delegate(Exception ex)
			{
				NetworkException networkException = (NetworkException)ex;
				if (networkException.ErrorLevel == ErrorLevel.Others)
				{
					PopupWindowManager.NetworkError(networkException.Message, null);
				}
				if (onError != null)
				{
					onError.Invoke();
				}
			});
		}

		public void LoadSearchTop(ConnectCompletedDelegate onCompleted, Action onError)
		{
			if (!NetworkManager.Config.IsConnectServer)
			{
				onCompleted.Invoke();
				return;
			}
			new VELBEVEX.Network.GuildSearchTop().OnRequestAsObservable<VELBEVEX.Network.GuildSearchTop>().Subscribe(delegate(VELBEVEX.Network.GuildSearchTop c)
			{
				this.SetData(c.ResponseData);
				onCompleted.Invoke();
			}, delegate(Exception ex)
			{
				NetworkException networkException = (NetworkException)ex;
				if (networkException.ErrorLevel == ErrorLevel.Others)
				{
					PopupWindowManager.NetworkError(networkException.Message, null);
				}
				if (onError != null)
				{
					onError.Invoke();
				}
			});
		}

		public void LoadSearchName(string keyword, ConnectCompletedDelegate onCompleted, Action onError)
		{
			if (!NetworkManager.Config.IsConnectServer)
			{
				onCompleted.Invoke();
				return;
			}
			new VELBEVEX.Network.GuildSearchName(keyword).OnRequestAsObservable<VELBEVEX.Network.GuildSearchName>().Subscribe(delegate(VELBEVEX.Network.GuildSearchName c)
			{
				this.SetData(c.ResponseData);
				onCompleted.Invoke();
			}, delegate(Exception ex)
			{
				NetworkException networkException = (NetworkException)ex;
				if (networkException.ErrorLevel == ErrorLevel.Others)
				{
					PopupWindowManager.NetworkError(networkException.Message, null);
				}
				if (onError != null)
				{
					onError.Invoke();
				}
			});
		}

		public void LoadSearchRecommend(GuildRecommendType type, ConnectCompletedDelegate onCompleted, Action onError)
		{
			if (!NetworkManager.Config.IsConnectServer)
			{
				onCompleted.Invoke();
				return;
			}
			// The enum is sent as its hash code, which for an int-backed enum equals its numeric
			// value.
			new VELBEVEX.Network.GuildSearchRecommended(type.GetHashCode()).OnRequestAsObservable<VELBEVEX.Network.GuildSearchRecommended>().Subscribe(delegate(VELBEVEX.Network.GuildSearchRecommended c)
			{
				this.SetData(c.ResponseData);
				onCompleted.Invoke();
			}, delegate(Exception ex)
			{
				NetworkException networkException = (NetworkException)ex;
				if (networkException.ErrorLevel == ErrorLevel.Others)
				{
					PopupWindowManager.NetworkError(networkException.Message, null);
				}
				if (onError != null)
				{
					onError.Invoke();
				}
			});
		}

		public void LoadInvite(string friendCode, ConnectCompletedDelegate onCompleted, Action onError)
		{
			if (!NetworkManager.Config.IsConnectServer)
			{
				onCompleted.Invoke();
				return;
			}
			// Sends an invite for friendCode. Success changes no state in this manager.
			new VELBEVEX.Network.GuildInvite(friendCode).OnRequestAsObservable<VELBEVEX.Network.GuildInvite>().Subscribe(delegate(VELBEVEX.Network.GuildInvite c)
			{
				onCompleted.Invoke();
			}, delegate(Exception ex)
			{
				NetworkException networkException = (NetworkException)ex;
				if (networkException.ErrorLevel == ErrorLevel.Others)
				{
					PopupWindowManager.NetworkError(networkException.Message, null);
				}
				if (onError != null)
				{
					onError.Invoke();
				}
			});
		}
	}
}
