/*
 * Drives the shared level-up screen and leaves the target-specific data to subclasses through the
 * abstract members. OnAwake wires the OK button and the bulk toggle and stores the model; it must
 * run before OnInitialize or any display update, because those read the stored model. Picking a
 * target leads to OnSelectTarget, which either fetches a bulk preview from the model (its
 * completion calls UpdateDisp) or calls UpdateDisp directly. UpdateDisp pushes the chosen preview
 * into the view and then sets the OK button state. GetAfter uses the toggle to pick between the
 * bulk preview and the target's single preview, so the toggle decides which costs are shown and
 * checked.
 */
namespace Marine.Menu.Enhance
{
	using System.Collections.Generic;
	using System.Linq;
	using UniRx;
	using UniRx.Triggers;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;
	using DG.Tweening;
	using VELBEVEX.Text;
	using VELBEVEX.Network;

	/// <summary>
	/// 艦船・装備強化の基底クラス
	/// </summary>
	public abstract class EnhanceLevelUpBase : EnhancePresenterBase
	{
		/// <summary>
		/// The same view is returned as BaseView, for the base class, and as View, for outside
		/// callers.
		/// </summary>
		[SerializeField]
		private EnhanceLevelUpView view = null;

		[SerializeField]
		private LackVipPopupPresenter lackVipPopup = null;

		/// <summary>
		/// モデルのキャッシュ
		/// </summary>
		private EnhanceLevelUpModelBase model = null;

		/// <summary>
		/// 引数で渡されたviewを返す
		/// </summary>
		protected override EnhanceViewBase BaseView
		{
			get
			{
				return view;
			}
		}

		/// <summary>
		/// 強化レベルアップ用の表示UIを返す
		/// </summary>
		public EnhanceLevelUpView View
		{
			get
			{
				return view;
			}
		}

		/// <summary>
		/// モデルを取得
		/// </summary>
		public EnhanceLevelUpModelBase Model
		{
			get { return model; }
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		/// <param name="model">モデル</param>
		public void OnAwake(EnhanceLevelUpModelBase model)
		{
			//ビューへの反映
			view.Common.OnAwake(false);

			// 決定ボタンを押したときの処理
			OkButton.Button().OnClickAsObservableWithTime(0.5f).Where(x => !NetworkManager.IsLoading).Subscribe(x =>
			{
				// Clicks get here only while no network load is running, because of the Where
				// filter on the subscription.
				if (IsSelected())
				{
					// OKボタンを押したら選択した艦船を使ってレベルアップさせる
					if (CheckWarning() == WarningType.None)
					{
						DoLevelUp();
					}
					else
					{
						// In this branch IsSelected is true, so GetAfter returns a preview and not
						// null. The popup lists the money and steel that this preview costs. Its
						// callback refreshes the display, so the button state follows the warning.
						List<ItemModel> itemModelList = new List<ItemModel>();
						itemModelList.Add(ItemManager.CreateImportantItem(ImportantItem.CurrencyMoney, GetAfter().NeedCurrency));
						itemModelList.Add(ItemManager.CreateImportantItem(ImportantItem.ResourceIron, GetAfter().NeedSteel));
						ShowWarningPopup(itemModelList, () =>
						{
							UpdateDisp();
						});
					}
				}
				else
				{
					PopupWindowManager.Error(TextManager.Get(Enhance.NotSelected), null);
				}
			});

			// 限界突破トグルが切り替わったときの処理
			view.FullLevelUpToggle.OnValueChangedAsObservable().Subscribe(x =>
			{
				// Before the tutorial ends, turning the toggle on is undone at once. Setting isOn
				// back to false fires this handler again with false, and that call does nothing in
				// this branch.
				if (!GameManager.IsTutorialEnd)
				{
					if (x)
					{
						view.FullLevelUpToggle.isOn = false;
					}
				}
				else
				{
					// When the VIP rank is too low, the toggle is switched off and a popup shows
					// the rank needed. The re-fired false value takes this branch again and does
					// nothing more.
					if (!model.CanBulk)
					{
						if (x)
						{
							view.FullLevelUpToggle.isOn = false;
							OpenLackVipLv(model.BulkVipRank);
						}
					}
					else if (x && IsSelected())
					{
						// Turning the toggle on with a target selected fetches a fresh bulk
						// preview. Turning it off, or turning it on with no target, only redraws
						// from the cached previews.
						DoLoadBulk();
					}
					else
					{
						UpdateDisp();
					}
				}
			});

			// The subscriptions above capture the parameter, but every other method reads this
			// field, so it has to be set before OnInitialize or UpdateDisp runs.
			this.model = model;

			// A sort change switches the toggle off before the list is rebuilt. If the toggle was
			// on, this fires its handler, so a bulk preview from the old selection is not reused.
			view.SortStatus.Init(SingletonClass<EnhanceModel>.Instance.EnhanceType.ToString(), GetDefaultSortType(), data =>
			{
				view.FullLevelUpToggle.isOn = false;
				CreateItemList(data, OnSelectTarget);
			},
			false);

			if (!GameManager.IsTutorialEnd)
			{
				// During the tutorial the target list cannot be scrolled vertically.
				view.Scroll.vertical = false;
			}
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		public void OnInitialize()
		{
			view.Common.OnInitialize();
			CreateItemList(view.SortStatus.FilterData, () => OnSelectTarget());
			// Each initialisation starts in single level-up mode. If the toggle was on, this also
			// fires the toggle handler.
			view.FullLevelUpToggle.isOn = false;

			// ボーナスボタン周りはDelayやAwakeMethodだけでは
			// 描画されず　UIが　おかしくなるケースがあるため一度
			// 解除して1フレームあける方式で2020/04/09現在対応
			this.DelayFrame(1).Subscribe(_ =>
			{
				// The bulk controls are dimmed to half opacity when the player's VIP rank is below
				// the bulk rank.
				view.BulkLevelupGroup.alpha = (model.CanBulk) ? 1 : 0.5f;
			});
		}

		#region UI表示の更新系統

		/// <summary>
		/// 艦船の情報表示を更新
		/// </summary>
		public void UpdateDisp()
		{
			// A target that has reached its maximum level is deselected first, so SetStatus gets
			// IsSelected false and shows the zeroed panel. For example, level 70 with maximum 70
			// is deselected.
			if (GetTargetLevel() == GetTargetMaxLevel())
			{
				UnSelectTarget();
			}

			view.SetStatus(model, GetAfter(), GetTargetLevel(), GetTargetCapLevel(), GetTargetMaxLevel(), IsSelected());
			UpdateButtonState();
		}

		#endregion

		#region 通信関係
		/// <summary>
		/// 通信してレベルアップ
		/// </summary>
		public void DoLevelUp()
		{
			// The request type comes from the toggle at call time, while the success callback
			// reads the toggle again when it runs.
			bool isFull = view.FullLevelUpToggle.isOn;
			EnhanceLevelUpModelBase.LevelUpType type = isFull ? EnhanceLevelUpModelBase.LevelUpType.Limit : EnhanceLevelUpModelBase.LevelUpType.Single;
			model.LoadLevelUp(GetTargetId(), type, () =>
			{
				view.LevelUpAnime.LevelUp();
				if (view.FullLevelUpToggle.isOn)
				{
					// In bulk mode, a target that has reached its maximum is deselected and
					// redrawn. Otherwise a new bulk preview is fetched, and its completion redraws
					// the display.
					if (GetTargetLevel() == GetTargetMaxLevel())
					{
						UnSelectTarget();
						UpdateDisp();
						UpdateListButton();
						return;
					}
					DoLoadBulk();
					UpdateListButton();
				}
				else
				{
					UpdateDisp();
					UpdateListButton();
				}
			}, result =>
			{
				switch (result)
				{
					// These result codes reload the list. On success the screen is initialised
					// again; on failure the menu goes back one step. The bulk-lock code and any
					// code not listed here get no handling in this method.
					case NetworkResultCode.ShipNotHave:
					case NetworkResultCode.ShipInvalidLevel:
					case NetworkResultCode.ShipMaterialShort:
					case NetworkResultCode.ShipCurrencyShort:
					case NetworkResultCode.ShipTownLevelShort:
						model.LoadList(() => OnInitialize(), () => SingletonMonoBehaviour<MenuManager>.Instance.BackMenu());
						break;
					case NetworkResultCode.ShipLockBulkLevelup:
						break;
				}
			});
		}

		/// <summary>
		/// 一括強化の情報をAPIから取得
		/// </summary>
		public void DoLoadBulk()
		{
			// At maximum level no request is made, and the display is not redrawn here either.
			int level = GetTargetLevel();
			if (GetTargetMaxLevel() == level)
			{
				return;
			}
			model.LoadBulk(GetTargetId(), () =>
			{
				UpdateDisp();
			});
		}
		#endregion

		#region ボタンの状態
		/// <summary>
		/// The OK button is enabled only when a target is selected and CheckWarning finds nothing.
		/// </summary>
		public void UpdateButtonState()
		{
			if (IsSelected())
			{
				// レベル上限に到達している場合は強化するボタンを押せなくする
				SetOKButtonState(CheckWarning() == WarningType.None);
			}
			else
			{
				SetOKButtonState(false);
			}
		}
		#endregion

		#region 警告関連
		/// <summary>
		/// The checks run in order and the first match wins. For example, a target at level 50 with
		/// cap level 50 and too little money returns LevelLimit, not ShortMaterial.
		/// </summary>
		protected override EnhancePresenterBase.WarningType CheckWarning()
		{
			// ターゲットが未選択
			if (!IsSelected())
			{
				return WarningType.TargetNotSelect;
			}

			// 遠征中
			if (IsExpedition())
			{
				return WarningType.Expedition;
			}

			// 制限レベルに到達している
			if (GetTargetLevel() >= GetTargetCapLevel())
			{
				return WarningType.LevelLimit;
			}

			// 素材が足りない
			EnhanceLevelupStatusModel after = GetAfter();
			// The player's held money and steel are compared with the cost of whichever preview
			// GetAfter picks, single or bulk.
			if (model.Currency < after.NeedCurrency || model.Steel < after.NeedSteel)
			{
				return WarningType.ShortMaterial;
			}

			return WarningType.None;
		}
		#endregion

		#region 補助メソッド

		/// <summary>
		/// 限界突破or通常の情報を返す
		/// </summary>
		/// <returns></returns>
		private EnhanceLevelupStatusModel GetAfter()
		{
			// Returns null with no selection. CheckWarning tests IsSelected first, and the view's
			// SetStatus does not touch the preview when nothing is selected.
			if (!IsSelected())
			{
				return null;
			}
			if (view.FullLevelUpToggle.isOn)
			{
				return model.AfterBulk;
			}
			// The dictionary indexer throws KeyNotFoundException when the selected id has no
			// single preview loaded.
			return model.AfterSingleList[GetTargetId()];
		}

		/// <summary>
		/// 強化のデフォルトのソートタイプを返す
		/// </summary>
		/// <returns></returns>
		public static ListFilterData GetDefaultSortType()
		{
			// The default order is by level, highest first, with ID used to break ties.
			ListFilterData filterData = new ListFilterData();
			filterData.ResetFilter();
			filterData.sortTypeMain = SortType.Level;
			filterData.sortTypeSub = SortType.ID;
			filterData.sortOrder = SortingOrderType.Descending;
			return filterData;
		}

		/// <summary>
		/// ターゲットが変更されたら表示等を更新
		/// </summary>
		public void OnSelectTarget()
		{
			// A bulk fetch is made only when bulk mode is on and the target is below its maximum;
			// in every other case the display is redrawn from the cache.
			if (view.FullLevelUpToggle.isOn && GetTargetLevel() != GetTargetMaxLevel())
			{
				DoLoadBulk();
			}
			else
			{
				UpdateDisp();
			}
			// The icon and the name labels are refreshed whichever branch ran above.
			view.SetMiniIcon(GetTargetMiniIcon());
			view.SetTargetNameBelong(GetTargetName(), GetTargetBelong(), IsSelected());
		}
		#endregion

		#region 抽象メソッド
		/// <summary>
		/// 選択された状態か判定
		/// </summary>
		/// <returns></returns>
		protected abstract bool IsSelected();

		/// <summary>
		/// ターゲットのIDを取得
		/// </summary>
		/// <returns></returns>
		protected abstract long GetTargetId();

		/// <summary>
		/// ターゲットの現在のレベルを取得
		/// </summary>
		/// <returns></returns>
		protected abstract int GetTargetLevel();

		/// <summary>
		/// ターゲットがレベルアップできる最大のレベルを取得
		/// </summary>
		/// <returns></returns>
		protected abstract int GetTargetCapLevel();

		/// <summary>
		/// ターゲットの最大のレベルを取得
		/// </summary>
		/// <returns></returns>
		protected abstract int GetTargetMaxLevel();

		/// <summary>
		/// ターゲットの名前を取得
		/// </summary>
		/// <returns></returns>
		protected abstract string GetTargetName();

		/// <summary>
		/// ターゲットの所属を取得
		/// </summary>
		/// <returns></returns>
		protected abstract string GetTargetBelong();

		/// <summary>
		/// ターゲットのミニアイコンを取得
		/// </summary>
		/// <returns></returns>
		protected abstract GameObject GetTargetMiniIcon();

		/// <summary>
		/// ターゲットが遠征中か判定する
		/// </summary>
		/// <returns></returns>
		protected abstract bool IsExpedition();

		/// <summary>
		/// ソートの設定によってターゲットのリストを作成
		/// </summary>
		/// <param name="data"></param>
		/// <param name="onSelect"></param>
		protected abstract void CreateItemList(ListFilterData data, System.Action onSelect);

		/// <summary>
		/// ターゲットリストのボタンを更新
		/// </summary>
		protected abstract void UpdateListButton();

		/// <summary>
		/// ターゲット選択を解除
		/// </summary>
		protected abstract void UnSelectTarget();
		#endregion

		public void OpenLackVipLv(int requiredVipLv)
		{
			// Each call creates its own popup instance, which is destroyed when the window closes.
			// The popup's close action closes that same window.
			LackVipPopupPresenter popup = Instantiate(lackVipPopup);

			PopupWindow window = PopupWindowManager.Open(popup, () =>
			{
				Destroy(popup.gameObject);
			});

			string title = TextManager.Get(Enhance.BulkLevelUp);
			string description = TextManager.Get(Enhance.BlukLevelUpDescription);

			popup.Initialize(
					title,
					description,
					requiredVipLv,
					() => window.Close()
					);
		}
	}
}
