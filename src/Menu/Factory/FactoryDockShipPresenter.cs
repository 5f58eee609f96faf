/*
 * Specializes the dock presenter for ships. Slots come from FactoryModelManager.ShipDockList,
 * icons are ShipIconMiddle, and tapping an empty dock opens the FactoryShip scene. DoReady starts
 * a build; if the start request fails, it reloads the ship dock list and still runs the completion
 * so the base redraws the dock. DoGet collects a finished ship unless the ship list is full, and
 * keeps the returned ShipModel in createdShipModel for InitResultPopup.
 */
using VELBEVEX.Network;

namespace Marine.Menu.Factory
{
	using System;

	public class FactoryDockShipPresenter : FactoryDockPresenterBase<ShipIconMiddle>
	{
		/// <summary>
		/// Set by DoGet, first from the slot and then from the ship the completion call returns;
		/// the result popup reads it afterwards.
		/// </summary>
		ShipModel createdShipModel;

		protected override string NextSceneName
		{
			get { return "FactoryShip"; }
		}

		protected override FactoryDockModel[] SlotModels
		{
			get { return SingletonClass<FactoryModelManager>.Instance.ShipDockList;  }
		}

		/// <summary>
		/// ICONの情報初期化
		/// </summary>
		/// <param name="icon">初期化するICON</param>
		/// <param name="model">設定するモデル</param>
		protected override void InitIcon(ShipIconMiddle icon, FactoryDockModel model)
		{
            // Unlike the parts icon, no master-mode switch follows, so the icon keeps its default
            // mode.
            icon.Init(model.ShipModel, IconMiddleBase.DetailButtonMode.LongPress);
		}

		/// <summary>
		/// 製作を確認するポップアップ初期化
		/// </summary>
		/// <param name="popup">初期化するポップアップ</param>
		/// <param name="onOk">製作ボタンを押した時実行するイベント</param>
		/// <param name="onClose">閉じるボタンを押した時実行するイベント</param>
		protected override void InitReadyPopup(FactoryReadyPopupPresenter popup, Action<Shortcut,int> onOk, Action onClose)
		{
            var selected = FactoryModelManager.Instance.SelectedDock;
            var shortcut = selected.GetShortcutItem();
			// SelectedDock was set by the base just before the popup opened, and it supplies the
			// ship, the shortcut item and the completion time.
			popup.Init(null, shortcut, selected.ShipModel, selected.CompleteTime, onOk, onClose);
		}

		/// <summary>
		/// 回収結果のポップアップ初期化
		/// </summary>
		/// <param name="popup">初期化するポップアップ</param>
		/// <param name="onClose">閉じるボタンを押した時実行するイベント</param>
		protected override void InitResultPopup(FactoryResultPopupPresenter popup, Action onClose)
		{
            popup.InitShip(createdShipModel, onClose);
		}

		/// <summary>
		/// 建造を開始する
		/// </summary>
		/// <param name="shortcut">ショートカットフラグ</param>
		/// <param name="completedEvent">正常に建造終了できたした時実行するEventです。</param>
		protected override void DoReady(Shortcut shortcut, ConnectCompletedDelegate completedEvent)
		{
            // On failure the ship dock list is reloaded before completedEvent runs; if that reload
            // fails, the menu goes back instead.
            SingletonClass<FactoryModelManager>.Instance.LoadFactoryShipStart(shortcut, 0, completedEvent,
			(NetworkResultCode result) =>
			{
				// ドックは再取得しないと情報がおかしくなるので再取得をする
				SingletonClass<FactoryModelManager>.Instance.LoadFactoryShipList(
					() =>
					{
						completedEvent();
					},
					() =>
					{
						SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
					});
			});
		}

		/// <summary>
		/// 回収する
		/// </summary>
		/// <param name="slot">回収するモデル</param>
		/// <param name="completedEvent">正常に回収終了できたした時実行するEventです。</param>
		protected override void DoGet(FactoryDockModel slot, ConnectCompletedDelegate completedEvent)
		{
            // With a full ship list only a warning appears; completedEvent never fires, so the
            // dock is not collected and no popup opens.
            if (GameModel.Instance.IsShipListMax)
            {
                PopupWindowManager.Warning("艦艇所持数が最大です");
            }
			else
			{
	            createdShipModel = slot.ShipModel;

	            SingletonClass<FactoryModelManager>.Instance.LoadFactoryShipComplete( (ship) =>
                {
                    createdShipModel = ship;
                    completedEvent();
                },
                (result) =>
                {
                    // Every code except FactoryShipQuantityLimited reloads the ship list and
                    // redraws through OnInitialize, or goes back if that fails.
                    // FactoryShipQuantityLimited logs the player out.
                    switch (result)
                    {
                        case NetworkResultCode.FactoryInvalidState:
                        default:
                            // ドックの状態がおかしいので再取得
                            SingletonClass<FactoryModelManager>.Instance.LoadFactoryShipList(
                                () =>
                                {
                                    OnInitialize(DockType.Ship);
                                },
                                () =>
                                {
                                    SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
                                });
                            break;

                        case NetworkResultCode.FactoryShipQuantityLimited:
                            // データ不一致で艦艇建造ができない
                            GameManager.Logout();
                            break;
                    }
                });
			}
		}
	}
}
