/*
 * Client-side state for one guild, filled from server responses and kept current by request
 * methods. The constructors copy the common guild fields through SetData, and the richer
 * constructor also builds the member and roll lists and finds the master. Each public Load* method
 * sends one request through UniRx. On success, any response data is written into the properties
 * before the caller's completion callback runs, so that callback sees the new values. The setters
 * are private, so after construction only these methods change the model, and some requests
 * (leave, breakup, join request) change nothing at all.
 */
using VELBEVEX.Network;
using static VELBEVEX.Network.Common;
using static VELBEVEX.Network.CommonGuild;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Marine.Menu.Guild
{
	/// <summary>
	/// A model built from a bare GuildData only has the common fields. The Guild BasicData
	/// constructor also fills members, master, roll list and submaster limit.
	/// </summary>
	public class GuildModel
	{
		public long Id
		{
			get;
			private set;
		}

		public string Name
		{
			get;
			private set;
		}

		public int IconFrameId
		{
			get;
			private set;
		}

		public int IconSymbolId
		{
			get;
			private set;
		}

		public int Grade
		{
			get;
			private set;
		}

		public int Rank
		{
			get;
			private set;
		}

		public int MemberCount
		{
			get;
			private set;
		}

		public int MaxMemberCount
		{
			get;
			private set;
		}

		public bool IsAutoApproval
		{
			get;
			private set;
		}

		/// <summary>
		/// Null until LoadInfo or LoadDescriptionUpdate succeeds.
		/// </summary>
		public string Description
		{
			get;
			private set;
		}

		/// <summary>
		/// Set only by the BasicData constructor, so it stays 0 for models built from GuildData.
		/// </summary>
		public int MaxSubmasterCount
		{
			get;
			private set;
		}

		/// <summary>
		/// Stays 0 until LoadRoll succeeds, because no constructor sets it.
		/// </summary>
		public int RolledCount
		{
			get;
			private set;
		}

		/// <summary>
		/// Filled only by the BasicData constructor, so it is null for models built from GuildData,
		/// such as search results.
		/// </summary>
		public RollModel[] RollList
		{
			get;
			private set;
		}

		/// <summary>
		/// Always replaced with a new array, never edited in place, so arrays handed out earlier
		/// keep their old contents.
		/// </summary>
		public GuildMemberModel[] MemberList
		{
			get;
			private set;
		}

		/// <summary>
		/// The same object as the matching entry in MemberList, so position changes made through it
		/// also show in the list. Null when no member has the Master position.
		/// </summary>
		public GuildMemberModel Master
		{
			get;
			private set;
		}

		/// <summary>
		/// Null until LoadRoll succeeds; each successful roll replaces it.
		/// </summary>
		public RollModel RollReward
		{
			get;
			private set;
		}

		/// <summary>
		/// Null until LoadRequestList succeeds; each load builds a new list.
		/// </summary>
		public List<FriendModel> RequestList
		{
			get;
			private set;
		}

		/// <summary>
		/// Null until LoadInviteList succeeds; each load builds a new list.
		/// </summary>
		public List<FriendModel> InviteList
		{
			get;
			private set;
		}

		public bool IsPlayerGuild
		{
			get
			{
				return true;
			}
		}

		public GuildModel(GuildData data)
		{
			this.SetData(data);
		}

		/// <summary>
		/// MemberList must be built before Master, because the master is looked up in that array.
		/// </summary>
		public GuildModel(VELBEVEX.Network.Guild.ResponseBody.BasicData data)
		{
			this.SetData(data.Guild);
			this.MaxSubmasterCount = data.MaxSubmasterCount;
			this.MemberList = (from x in data.Guild.GuildMemberList
			select new GuildMemberModel(x)).ToArray<GuildMemberModel>();
			// FirstOrDefault gives null when no member is Master. If there are several, it takes
			// the first in server order.
			this.Master = (from x in this.MemberList
			where x.Position == GuildMemberPosition.Master
			select x).FirstOrDefault<GuildMemberModel>();
			this.RollList = (from x in data.Guild.RollItemList
			select new RollModel(x)).ToArray<RollModel>();
		}

		/// <summary>
		/// Shared by both constructors and by SetInfoData. It reads data.Icon, so a null Icon
		/// throws NullReferenceException.
		/// </summary>
		private void SetData(GuildData data)
		{
			this.Id = data.Id;
			this.Name = data.Name;
			this.IconFrameId = data.Icon.FrameId;
			this.IconSymbolId = data.Icon.SymbolId;
			this.Grade = data.Grade;
			this.Rank = data.Rank;
			this.MemberCount = data.MemberCount;
			this.MaxMemberCount = data.MemberCount;
			this.IsAutoApproval = data.IsAutoApproval;
		}

		/// <summary>
		/// Refreshes the common fields, Description and the members. It leaves MaxSubmasterCount
		/// and RollList as they were. Master is searched again in the new array, so the old member
		/// objects are no longer referenced.
		/// </summary>
		private void SetInfoData(VELBEVEX.Network.GuildInfo.ResponseBody.BasicData data)
		{
			this.SetData(data.Guild);
			this.Description = data.Guild.Description;
			this.MemberList = (from x in data.Guild.GuildMemberList
			select new GuildMemberModel(x)).ToArray<GuildMemberModel>();
			this.Master = (from x in this.MemberList
			where x.Position == GuildMemberPosition.Master
			select x).FirstOrDefault<GuildMemberModel>();
		}

		private void SetRolledData(VELBEVEX.Network.GuildRoll.ResponseBody.BasicData data)
		{
			this.RolledCount = data.UpdateRolledCount;
			this.RollReward = new RollModel(data.RollReward);
		}

		/// <summary>
		/// Order matters: the old master is demoted through this.Master before that reference is
		/// overwritten. Master must not be null here, or the demotion throws.
		/// </summary>
		private void SetMasterChange(GuildMemberModel newMaster, VELBEVEX.Network.GuildMasterChange.ResponseBody.BasicData data)
		{
			newMaster.UpdatePosition(GuildMemberPosition.Master);
			this.Master.UpdatePosition(GuildMemberPosition.Normal);
			this.Master = newMaster;
		}

		/// <summary>
		/// Changes only local state; LoadIconUpdate calls it after the server has accepted the new
		/// ids.
		/// </summary>
		private void SetIconData(int frameId, int symbolId)
		{
			this.IconFrameId = frameId;
			this.IconSymbolId = symbolId;
		}

		private void SetInviteList(VELBEVEX.Network.GuildInviteList.ResponseBody.BasicData data)
		{
			this.InviteList = (from x in data.InviteList
			select new FriendModel(x)).ToList<FriendModel>();
		}

		private void SetRequestList(VELBEVEX.Network.GuildRequestList.ResponseBody.BasicData data)
		{
			this.RequestList = (from x in data.RequestList
			select new FriendModel(x)).ToList<FriendModel>();
		}

		/// <summary>
		/// Starts two loads on the same GameObject, one for IconFrameId and one for IconSymbolId,
		/// each reporting to its own callback. Neither callback is null-checked, so both must be
		/// supplied.
		/// </summary>
		private void LoadIcon(GameObject obj, Action<Sprite> onCompletedFrame, Action<Sprite> onCompletedSysmbol)
		{
			IconLoader.LoadCrewIconLarge(obj, this.IconFrameId, delegate(Sprite sp)
			{
				onCompletedFrame(sp);
			});
			IconLoader.LoadCrewIconLarge(obj, this.IconSymbolId, delegate(Sprite sp)
			{
				onCompletedSysmbol(sp);
			});
		}

		/// <summary>
		/// Each Load* follows one pattern. With no server connection it completes at once and
		/// changes nothing. On failure onError is called, and only ErrorLevel.Others errors
		/// show a popup. Any exception other than NetworkException would throw in the cast.
		/// </summary>
		public void LoadInfo(ConnectCompletedDelegate onCompleted, Action onError)
		{
			if (!NetworkManager.Config.IsConnectServer)
			{
				onCompleted.Invoke();
				return;
			}
			// SetInfoData runs before onCompleted, so the caller can read the refreshed members
			// and description inside the callback.
			new VELBEVEX.Network.GuildInfo(this.Id).OnRequestAsObservable<VELBEVEX.Network.GuildInfo>().Subscribe(delegate(VELBEVEX.Network.GuildInfo c)
			{
				this.SetInfoData(c.ResponseData);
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

		/// <summary>
		/// Offline, the callback receives 0 as the guild id. Online, it receives the GuildId from
		/// the response. The model itself is not changed either way.
		/// </summary>
		public void LoadRequest(Action<long> onCompleted, Action onError)
		{
			if (!NetworkManager.Config.IsConnectServer)
			{
				onCompleted.Invoke(0L);
				return;
			}
			new VELBEVEX.Network.GuildRequest(this.Id).OnRequestAsObservable<VELBEVEX.Network.GuildRequest>().Subscribe(delegate(VELBEVEX.Network.GuildRequest c)
			{
				onCompleted.Invoke(c.ResponseData.GuildId);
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

		/// <summary>
		/// The request carries no guild id. Only RolledCount and RollReward are updated from the
		/// response.
		/// </summary>
		public void LoadRoll(ConnectCompletedDelegate onCompleted, Action onError)
		{
			if (!NetworkManager.Config.IsConnectServer)
			{
				onCompleted.Invoke();
				return;
			}
			new VELBEVEX.Network.GuildRoll().OnRequestAsObservable<VELBEVEX.Network.GuildRoll>().Subscribe(delegate(VELBEVEX.Network.GuildRoll c)
			{
				this.SetRolledData(c.ResponseData);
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

		/// <summary>
		/// On success the model is left as it was; Id, MemberList and the other fields keep their
		/// old values.
		/// </summary>
		public void LoadLeave(ConnectCompletedDelegate onCompleted, Action onError)
		{
			if (!NetworkManager.Config.IsConnectServer)
			{
				onCompleted.Invoke();
				return;
			}
			new VELBEVEX.Network.GuildLeave().OnRequestAsObservable<VELBEVEX.Network.GuildLeave>().Subscribe(delegate(VELBEVEX.Network.GuildLeave c)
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

		public void LoadBanishment(GuildMemberModel model, ConnectCompletedDelegate onCompleted, Action onError)
		{
			if (!NetworkManager.Config.IsConnectServer)
			{
				onCompleted.Invoke();
				return;
			}
			// The request names the member by FriendCode. On success the member is removed from
			// MemberList by reference, so model must be an element of that array, or nothing is
			// removed. MemberCount is not changed.
			new VELBEVEX.Network.GuildBanishment(model.FriendCode).OnRequestAsObservable<VELBEVEX.Network.GuildBanishment>().Subscribe(delegate(VELBEVEX.Network.GuildBanishment c)
			{
				this.MemberList = (from x in this.MemberList
				where !object.ReferenceEquals(x, model)
				select x).ToArray<GuildMemberModel>();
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

		public void LoadDescriptionUpdate(string description, ConnectCompletedDelegate onCompleted, Action onError)
		{
			if (!NetworkManager.Config.IsConnectServer)
			{
				onCompleted.Invoke();
				return;
			}
			new VELBEVEX.Network.GuildDescriptionUpdate(description).OnRequestAsObservable<VELBEVEX.Network.GuildDescriptionUpdate>().Subscribe(delegate(VELBEVEX.Network.GuildDescriptionUpdate c)
			{
				// Stores the description returned by the server, not the description argument, so
				// any change the server makes is kept.
				this.Description = c.ResponseData.UpdateDescription;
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

		public void LoadIsAutoApprovalUpdate(ConnectCompletedDelegate onCompleted, Action onError)
		{
			if (!NetworkManager.Config.IsConnectServer)
			{
				onCompleted.Invoke();
				return;
			}
			// Sends the current IsAutoApproval value, then stores whatever value the server
			// returns.
			new VELBEVEX.Network.GuildAutoApprovalUpdate(this.IsAutoApproval).OnRequestAsObservable<VELBEVEX.Network.GuildAutoApprovalUpdate>().Subscribe(delegate(VELBEVEX.Network.GuildAutoApprovalUpdate c)
			{
				this.IsAutoApproval = c.ResponseData.UpdateIsAutoApproval;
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

		/// <summary>
		/// frameId and symbolId are captured by the success callback and are applied only once the
		/// server replies.
		/// </summary>
		public void LoadIconUpdate(int frameId, int symbolId, ConnectCompletedDelegate onCompleted, Action onError)
		{
			if (!NetworkManager.Config.IsConnectServer)
			{
				onCompleted.Invoke();
				return;
			}
			// The model's icon ids are updated through SetIconData after success.
			new VELBEVEX.Network.GuildIconUpdate(frameId, symbolId).OnRequestAsObservable<VELBEVEX.Network.GuildIconUpdate>().Subscribe(delegate(VELBEVEX.Network.GuildIconUpdate c)
			{
				this.SetIconData(frameId, symbolId);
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

		public void LoadBreakup(ConnectCompletedDelegate onCompleted, Action onError)
		{
			if (!NetworkManager.Config.IsConnectServer)
			{
				onCompleted.Invoke();
				return;
			}
			// Like LoadLeave, success changes no field of the model.
			new VELBEVEX.Network.GuildBreakup().OnRequestAsObservable<VELBEVEX.Network.GuildBreakup>().Subscribe(delegate(VELBEVEX.Network.GuildBreakup c)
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

		/// <summary>
		/// newMaster should be taken from MemberList, so that its new Master position shows in the
		/// list and in Master.
		/// </summary>
		public void LoasMasterChange(GuildMemberModel newMaster, ConnectCompletedDelegate onCompleted, Action onError)
		{
			if (!NetworkManager.Config.IsConnectServer)
			{
				onCompleted.Invoke();
				return;
			}
			// The request is sent with newMaster's FriendCode. The role swap is applied locally by
			// SetMasterChange only after success.
			new VELBEVEX.Network.GuildMasterChange(newMaster.FriendCode).OnRequestAsObservable<VELBEVEX.Network.GuildMasterChange>().Subscribe(delegate(VELBEVEX.Network.GuildMasterChange c)
			{
				this.SetMasterChange(newMaster, c.ResponseData);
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

		public void LoadInviteList(ConnectCompletedDelegate onCompleted, Action onError)
		{
			if (!NetworkManager.Config.IsConnectServer)
			{
				onCompleted.Invoke();
				return;
			}
			// Success replaces InviteList with a new list built from the response.
			new VELBEVEX.Network.GuildInviteList().OnRequestAsObservable<VELBEVEX.Network.GuildInviteList>().Subscribe(delegate(VELBEVEX.Network.GuildInviteList c)
			{
				this.SetInviteList(c.ResponseData);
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

		public void LoadRequestList(ConnectCompletedDelegate onCompleted, Action onError)
		{
			if (!NetworkManager.Config.IsConnectServer)
			{
				onCompleted.Invoke();
				return;
			}
			// Success replaces RequestList with a new list built from the response.
			new VELBEVEX.Network.GuildRequestList().OnRequestAsObservable<VELBEVEX.Network.GuildRequestList>().Subscribe(delegate(VELBEVEX.Network.GuildRequestList c)
			{
				this.SetRequestList(c.ResponseData);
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

		private enum UpdateInfoType
		{
			Descripttion,
			AutoApprovalFlag
		}
	}
}
