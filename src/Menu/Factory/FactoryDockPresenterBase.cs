/*
 * Shared presenter for one page of factory docks, generic over the icon type; subclasses supply
 * the slot models, icon setup, next scene, popup setup and the calls that start and collect.
 * OnAwake must run first: it creates one icon per dock and subscribes the three dock buttons, each
 * of which stores the tapped slot in FactoryModelManager.SelectedDock before acting. OnInitialize
 * then records the dock type and draws each dock from SlotModels, offset by the page. Starting
 * goes from the ready popup to DoReady, then UpdateDock and close. Collecting goes from DoGet to
 * the result popup, whose destroy callback redraws the selected dock.
 */
namespace Marine.Menu.Factory
{
	using System;
	using UnityEngine;
	using UnityEngine.UI;

	using UniRx;
	using UniRx.Triggers;
	using UniRx.Diagnostics;
    using VELBEVEX.Text;

    /// <summary>
    /// 工廠を制御する基本クラス
    /// 工廠の種類ごとにこのクラスを継承して、制御をしてください
    /// </summary>
    public abstract class FactoryDockPresenterBase<T> : MonoBehaviour where T : IconMiddleBase
    {
		// 1 PAGE辺りのドックの数
		const int PageItemNum = 4;

		[SerializeField]
		FactoryDockView view;

		[SerializeField]
		T prefab;

		[SerializeField]
		FactoryReadyPopupPresenter readyPopup;

		[SerializeField]
		FactoryResultPopupPresenter resultPopup;

        /// <summary>
        /// ドックの制御にする基本条件のモデルリスト
        /// </summary>
        protected abstract FactoryDockModel[] SlotModels
        {
			get;
        }

		/// <summary>
		/// Nothing shown here assigns the page, so it stays 0 and a dock's slot index equals its
		/// position.
		/// </summary>
		int page;

		T[] icons;

		/// <summary>
		/// Stored by OnInitialize and passed to SetLocked so the locked dock uses the matching
		/// text.
		/// </summary>
		DockType dockType;

		/// <summary>
		/// アイコンに情報を初期化する
		/// </summary>
		/// <param name="icon">情報を初期化するアイコン</param>
		/// <param name="model">情報を設定するモデル</param>
		protected abstract void InitIcon(T icon, FactoryDockModel model);

		protected abstract string NextSceneName
		{
			get;
		}

        public void OnAwake()
		{
			var docks = view.Docks;
			// ドックの数に応じて、必要なアイコンを作り
			icons = new T[PageItemNum];
			for (int i = 0; i < docks.Length; i++)
			{
				var dock = docks[i];

				var icon = GameObject.Instantiate<T>(prefab);
				dock.AddIcon(icon);

				icons[i] = icon;

				// A for loop shares one variable across all iterations, so this copy gives each
				// button handler its own dock index.
				var no = i;
				dock.EmptyButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
				{
					
					// Uses the position alone, without the page offset that OnInitialize adds.
					SingletonClass<FactoryModelManager>.Instance.SelectedDock = SlotModels[no];
					SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene(NextSceneName, null, null, false, TransitionType.Loading);

				});

				dock.CompletedButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
				{
					// 建造終了ボタンを押した時の処理
					SingletonClass<FactoryModelManager>.Instance.SelectedDock = SlotModels[no];

					FactoryDockModel model = SingletonClass<FactoryModelManager>.Instance.SelectedDock;
					// The result popup opens only if the subclass calls the completion; a full
					// inventory or a failed collect skips it.
					DoGet(model, () =>
					{
						ShowResultPopup();
					});
				});

				dock.ReadyButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
				{
					// 建造ボタンを押した時の処理
					SingletonClass<FactoryModelManager>.Instance.SelectedDock = SlotModels[no];
					// The subclass's InitReadyPopup reads SelectedDock, so it has to be set before
					// the popup opens.
					ShowReadyPopup(no);
				});
			}
		}

		/// <summary>
		/// OnAwakeが呼び出された後に呼びます
		/// </summary>
		/// <param name="type">ドックの種類</param>
		public void OnInitialize(DockType type)
		{
			// Must run after OnAwake, because drawing a dock touches the icons OnAwake created.
			// For example, page 0 with dock 2 reads SlotModels[2], and page 1 would read
			// SlotModels[6].
			dockType = type;
			var docks = view.Docks;

			foreach (var dock in docks)
			{
				dock.Init(type);
			}

			// ドックの数に応じて、ドックの情報初期化をする
            for (int i = 0; i < docks.Length; i++)
            {
                int index = PageItemNum * page + i;
                var model = SlotModels[index];
                UpdateDock(i, model);
			}
		}

		/// <summary>
		/// ドックの情報更新をする
		/// </summary>
		/// <param name="dockNo">ページにいる、ドックの番号</param>
		/// <param name="model">設定するモデル</param>
		public void UpdateDock(int dockNo, FactoryDockModel model)
		{
            var dock = view.Docks[dockNo];

			// 表示形状を変更
			dock.State = model.State;

            // 情報更新
            InitIcon(icons[dockNo], model, dock);
			dock.SetDockName(model.DockName);
		}

		/// <summary>
		/// Locked and Empty docks never touch the icon, so the icon may still show data left over
		/// from an earlier model.
		/// </summary>
		private void InitIcon(T icon, FactoryDockModel model, FactoryDockItemPresenter dock)
		{
            //ドックの状態
            if (model.State == FactoryState.Locked)
            {
                dock.SetLocked(model.UnlockLevel, dockType);
            }
            else if (model.State == FactoryState.Empty)
            {
                dock.SetEmpty();
            }
			// ドックに船が入っている
			else
            {
				// 船を変更する
				InitIcon(icon, model);

				// 完成されている
                if (model.IsCompleted == true)
                {
                    dock.SetComplete();
                }
				// 作っている
				else
                {
                    dock.SetWorking(model);
                }
            }
        }

        /// <summary>
        /// 製作を確認するポップアップ作り
        /// </summary>
        public void ShowReadyPopup(int index)
		{
			// A fresh popup is created each time and destroyed in the window's close callback, so
			// nothing from an earlier popup is reused.
			var popup = GameObject.Instantiate<FactoryReadyPopupPresenter>(readyPopup);

			var window = PopupWindowManager.Open(popup, () =>
			{
				// 破壊時
				GameObject.Destroy(popup.gameObject);
			});

			InitReadyPopup(popup, 
				(Shortcut shortcut, int blueprintId) => // 製作ボタンを押した時のデリゲード
				{
                    // The window closes only through the completion, after the dock at this index
                    // has been redrawn from SlotModels.
                    DoReady(shortcut, () =>
					{
						// ドックを更新する
						UpdateDock(index, SlotModels[index]);
                        window.Close();
					});
				},
				() =>
				{
					// 閉じるボタンを押した時のデリゲード
					window.Close();
				}
			);
		}

		/// <summary>
		/// 製作を確認するポップアップ初期化
		/// </summary>
		/// <param name="popup">初期化するポップアップ</param>
		/// <param name="onOk">製作ボタンを押した時実行するイベント</param>
		/// <param name="onClose">閉じるボタンを押した時実行するイベント</param>
		protected abstract void InitReadyPopup(FactoryReadyPopupPresenter popup, Action<Shortcut, int> onOk, Action onClose);

        /// <summary>
        /// 回収を確認するポップアップ作り
        /// </summary>
        public void ShowResultPopup()
		{
			var popup = GameObject.Instantiate<FactoryResultPopupPresenter>(resultPopup);

			var window = PopupWindowManager.Open(popup, () =>
			{
				// 破壊時
				GameObject.Destroy(popup.gameObject);

                // 画面のドックアイコンを更新する
                FactoryDockModel model = FactoryModelManager.Instance.SelectedDock;
                // Maps a one-based dock Id to its position on a page of four. For example, Id 6
                // gives (6-1)%4 = 1, the second dock. This assumes Ids count up from 1 in page
                // order.
                int index = (model.Id - 1) % PageItemNum;
                UpdateDock( index, model );

			});

			InitResultPopup(popup, () =>
			{
				// 閉じるボタンを押した時のデリゲード
				window.Close();
			});
		}

		/// <summary>
		/// 回収結果のポップアップ初期化
		/// </summary>
		/// <param name="popup">初期化するポップアップ</param>
		/// <param name="onClose">閉じるボタンを押した時実行するイベント</param>
		protected abstract void InitResultPopup(FactoryResultPopupPresenter popup, Action onClose);

		/// <summary>
		/// 建造を開始する
		/// </summary>
		/// <param name="shortcut">ショートカットフラグ</param>
		/// <param name="completedEvent">正常に建造終了できたした時実行するEventです。</param>
		protected abstract void DoReady(Shortcut shortcut, ConnectCompletedDelegate completedEvent);

		/// <summary>
		/// 回収する
		/// </summary>
		/// <param name="slot">回収するモデル</param>
		/// <param name="completedEvent">正常に回収終了できたした時実行するEventです。</param>
		protected abstract void DoGet(FactoryDockModel slot, ConnectCompletedDelegate completedEvent);
	}
}
