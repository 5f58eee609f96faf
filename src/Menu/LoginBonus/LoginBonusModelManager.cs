/*
 * Holds, as a singleton, the normal, total, VIP and event login bonus models. It fills them from
 * one of two server responses or from placeholder data. When the client connects, LoadData calls
 * the login bonus endpoint; otherwise it uses SetDummyData. LoadResource must run after loading,
 * because it walks EventModel to preload banners.
 */
using System.Linq;
using VELBEVEX;
using VELBEVEX.Network;
using static VELBEVEX.Network.CommonHome;
using UniRx;
using UnityEngine;

namespace Marine.Menu.LoginBonus
{
	public class LoginBonusModelManager : SingletonClass<LoginBonusModelManager>
	{
		public bool						IsGetBonus				{ get; private set; }
		public LoginBonusNormalModel	NormalModel				{ get; private set; }
		public LoginBonusTotalModel		TotalModel				{ get; private set; }
		public LoginBonusVIPModel		VIPModel				{ get; private set; }
		public LoginBonusEventModel[]	EventModel				{ get; private set; }
		public bool IsLoaded
		{
			// Every path that fills the manager sets NormalModel together with the other three
			// models, so its presence stands for all four.
			get	{ return NormalModel != null;	}
		}

		public LoginBonusModelManager()
		{
			NormalModel = null;
			TotalModel  = null;
			VIPModel    = null;
			EventModel  = null;
		}

		public void SetData(VELBEVEX.Network.Home.ResponseBody.BasicData.LoginBonusData data)
		{
			IsGetBonus		= data.IsGetBonus;

			// With no bonus to get, the previous models are kept, or stay null on first load, so
			// IsLoaded can remain false.
			if (IsGetBonus)
			{
				NormalModel		= new LoginBonusNormalModel(data.NormalLoginBonus);
				TotalModel		= new LoginBonusTotalModel(data.NormalLoginBonus.TotalLoginBonus);
				VIPModel		= new LoginBonusVIPModel(data.VipLoginBonusList);
				EventModel		= data.EventLoginBonusList.Select(x => new LoginBonusEventModel(x)).ToArray();
			}
		}
		
		public void SetData(VELBEVEX.Network.HomeLoginBonus.ResponseBody.BasicData.LoginBonusData data)
		{
			IsGetBonus		= data.IsGetBonus;
			NormalModel		= new LoginBonusNormalModel(data.NormalLoginBonus);
			TotalModel		= new LoginBonusTotalModel(data.NormalLoginBonus.TotalLoginBonus);
			VIPModel		= new LoginBonusVIPModel(data.VipLoginBonusList);
			EventModel		= data.EventLoginBonusList.Select(x => new LoginBonusEventModel(x)).ToArray();
		}
	
		public void LoadData(ConnectCompletedDelegate onCompleted, System.Action onError)
		{
			if (NetworkManager.Config.IsConnectServer)
			{
				var request = new VELBEVEX.Network.HomeLoginBonus();
				request.OnRequestAsObservable()
					.Subscribe(
						response =>
						{
							SetData(response.ResponseData.LoginBonus);
							onCompleted();
						},
						ex =>
						{
							var error = (NetworkException)ex;
							// Only errors at the Others level show a popup, which then calls
							// onError. For other levels neither callback runs here.
							if (error.ErrorLevel == ErrorLevel.Others)
							{
								PopupWindowManager.NetworkError(error.Message, () => onError());				
							}
						}
					);
			}
			else
			{
				SetDummyData();
				onCompleted();
			}
		}


		public void SetDummyData()
		{
			NormalModel		= new LoginBonusNormalModel();
			TotalModel		= new LoginBonusTotalModel();
			VIPModel		= new LoginBonusVIPModel();
			EventModel		= new LoginBonusEventModel[2];

			for (var i = 0; i < EventModel.Length; i++)
			{
				EventModel[i] = new LoginBonusEventModel();
			}
		}

		public void LoadResource(GameObject obj, System.Action onCompleted)
		{
			foreach (var data in EventModel)
			{
				data.Banner.PreloadImage(obj);
			}

			// TakeWhile checks every frame, so onCompleted fires on the first update where no
			// texture is loading, even if none ever started.
			Observable.EveryUpdate()
				.TakeWhile(x => TextureLoader.IsLoading)
				.Subscribe(_ => { }, () => onCompleted());
		}
	}
}
