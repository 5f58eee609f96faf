/*
 * Specializes the dock presenter for parts. Slots come from FactoryModelManager.PartsDockList,
 * icons are PartsIconMiddle shown in master mode, and tapping an empty dock opens the FactoryParts
 * scene. DoReady starts production; if the start request fails, it reloads the parts dock list and
 * then still runs the completion, so the base redraws the dock and closes the popup. DoGet
 * collects a finished item unless the parts inventory is full, and keeps the returned PartsModel
 * in createdPartsModel for the result popup.
 */
using VELBEVEX.Network;

namespace Marine.Menu.Factory
{
	public class FactoryDockPartsPresenter : FactoryDockPresenterBase<PartsIconMiddle>
	{
		/// <summary>
		/// Filled by DoGet, first with the slot's model and then with the model the completion call
		/// returns. InitResultPopup reads it after completedEvent has fired.
		/// </summary>
		PartsModel createdPartsModel;

		protected override string NextSceneName
		{
			get { return "FactoryParts"; }
		}

		protected override FactoryDockModel[] SlotModels
		{
			get { return SingletonClass<FactoryModelManager>.Instance.PartsDockList; }
		}

		/// <summary>
		/// ICONの情報初期化
		/// </summary>
		/// <param name="icon">初期化するICON</param>
		/// <param name="model">設定するモデル</param>
		protected override void InitIcon(PartsIconMiddle icon, FactoryDockModel model)
		{
			// Long-press opens the detail view, and the icon is then switched to master mode.
			icon.Init(model.PartsModel, IconMiddleBase.DetailButtonMode.LongPress);
			icon.ChangeToMasterMode();
		}

		/// <summary>
		/// 製作を確認するポップアップ初期化
		/// </summary>
		/// <param name="popup">初期化するポップアップ</param>
		/// <param name="onOk">製作ボタンを押した時実行するイベント</param>
		/// <param name="onClose">閉じるボタンを押した時実行するイベント</param>
		protected override void InitReadyPopup(FactoryReadyPopupPresenter popup, System.Action<Shortcut, int> onOk, System.Action onClose)
		{
            var selected = FactoryModelManager.Instance.SelectedDock;
            var shortcut = selected.GetShortcutItem();
            // The shortcut item and completion time come from the dock the base stored in
            // SelectedDock before opening this popup.
            popup.Init(null, shortcut, selected.PartsModel, selected.CompleteTime, onOk, onClose);
        }

		/// <summary>
		/// 回収結果のポップアップ初期化
		/// </summary>
		/// <param name="popup">初期化するポップアップ</param>
		/// <param name="onClose">閉じるボタンを押した時実行するイベント</param>
		protected override void InitResultPopup(FactoryResultPopupPresenter popup, System.Action onClose)
		{
            popup.InitParts(createdPartsModel, onClose);
        }

		/// <summary>
		/// 建造を開始する
		/// </summary>
		/// <param name="shortcut">ショートカットフラグ</param>
		/// <param name="completedEvent">正常に建造終了できたした時実行するEventです。</param>
		protected override void DoReady(Shortcut shortcut, ConnectCompletedDelegate completedEvent)
		{
            // On success, completedEvent runs directly. On failure the dock list is reloaded and
            // completedEvent runs afterwards; if that reload also fails, the menu goes back
            // instead.
            SingletonClass<FactoryModelManager>.Instance.LoadFactoryPartsStart(shortcut, 0, completedEvent,
			(NetworkResultCode result) =>
			{
                // ドックは再取得しないと情報がおかしくなるので再取得をする
                SingletonClass<FactoryModelManager>.Instance.LoadFactoryPartsList(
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
            // With the inventory full, only a warning appears; completedEvent is never called, so
            // no result popup opens and the dock stays complete.
            if (GameModel.Instance.IsPartsListMax)
            {
                PopupWindowManager.Warning("パーツ所持数が最大です");
            }
			else
			{
	            createdPartsModel = slot.PartsModel;

	            // On success the returned parts replace the slot's model, so the result popup
	            // shows what was actually received.
	            SingletonClass<FactoryModelManager>.Instance.LoadFactoryPartsComplete( 
                    (parts) =>
                    {
                        createdPartsModel = parts;
                        completedEvent();
                    },
                    (result) =>
                    {
                        // Every code except FactoryPartsQuantityLimited reloads the list and
                        // redraws all docks through OnInitialize, or goes back if the reload
                        // fails. FactoryPartsQuantityLimited logs the player out.
                        switch (result)
                        {
                            case NetworkResultCode.FactoryInvalidState:
                            default:
                                // ドックの状態がおかしいので再取得
                                SingletonClass<FactoryModelManager>.Instance.LoadFactoryPartsList(
                                    () =>
                                    {
                                        OnInitialize(DockType.Parts);
                                    },
                                    () =>
                                    {
                                        SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
                                    });
                                break;

                            case NetworkResultCode.FactoryPartsQuantityLimited:
                                // データ不一致で艦艇建造ができない
                                GameManager.Logout();
                                break;
                        }
                    });
			}
		}
	}
}
