/*
 * Lets the player reserve up to MaxSellNum ships for sale from a sorted, pooled scroll list, with
 * a row of small icons that shows what is reserved. It adds up the currency and exchange points
 * the sale would give and runs a confirm-then-sell flow. The reservation itself lives in
 * FleetModelManager's SellShipList, whose keyed slots hold a ship or null; the local
 * currentSelectNo counter follows it and drives the selection cap. OnAwake creates the sell list
 * and the icon slots, OnInitialize clears the selection and builds the list, and OnLoadCompleted
 * subscribes to the sell button and to every slot. After a sale succeeds or fails, the selection
 * is cleared and the list is rebuilt.
 */
namespace Marine.Menu.Fleet.Sell
{
	using System.Linq;
	using Marine.Menu.Fleet.Popup;
	using UniRx;
	using UnityEngine;
	using UnityEngine.UI;
	using VELBEVEX.Text;

	/// <summary>
	/// 艦艇管理売却プレゼンター
	/// </summary>
	public class FleetShipSellPresenter : FleetShipListPresenterBase
	{
		/// <summary>
		/// 艦艇管理売却のView
		/// </summary>
		[SerializeField]
		private FleetShipSellView view;
		/// <summary>
		/// 艦艇の小さいアイコンのプレハブ
		/// </summary>
		[SerializeField]
		private ShipIconMini shipIconMiniPrefab;
		/// <summary>
		/// 艦艇売却確認ポップアッププレハブ
		/// </summary>
		[SerializeField]
		private SellShipConfirmPopupPresenter sellShipConfirmPopupPrefab;
		/// <summary>
		/// 艦艇売却結果ポップアッププレハブ
		/// </summary>
		[SerializeField]
		private SellResultPopupPresenter sellResultPopupPrefab;
		/// <summary>
		/// 現在の選択数
		/// </summary>
		private int currentSelectNo = 0;
		/// <summary>
		/// 最大の売却数
		/// </summary>
		private const int MaxSellNum = 12;
		/// <summary>
		/// ソートされた艦艇リスト
		/// </summary>
		private ShipModel[] shipList;
		/// <summary>
		/// 艦艇の小さいアイコン
		/// </summary>
		private ShipIconMini[] shipIconMini = new ShipIconMini[MaxSellNum];

		public override void OnAwake()
		{
			base.OnAwake();
			// The sell list has to exist before OnLoadCompleted walks its slots to subscribe to
			// them.
			SingletonClass<FleetModelManager>.Instance.CreateSellShipList();
			// Creates MaxSellNum hidden small icons; OnLoadCompleted uses the sell-list slot keys
			// as indices into this array.
			this.CreateShipIconSmall();
		}

		/// <summary>
		/// 売却プレゼンターの初期化処理
		/// </summary>
		public void OnInitialize()
		{
			// currentSelectNo counts the reserved ships, so it is reset together with the sell
			// list.
			SingletonClass<FleetModelManager>.Instance.ClearSellShipList();
			this.currentSelectNo = 0;
			this.CreateItem(this.FilterData);
			this.SetAquireList();
			// Nothing is reserved yet, so selling is disabled.
			this.view.OkButton.Enable = false;
		}

		/// <summary>
		/// プレゼンターのロード完了通知
		/// </summary>
		public void OnLoadCompleted()
		{

			// 売却ボタンのタップ監視
			this.view.OkButton.Button().OnClickAsObservableWithTime(0.5f)
				.Subscribe((a) =>
				{
					// CheckCondition runs this callback only when at least one ship is reserved
					// and none of the reserved ships is in a fleet or locked.
					this.CheckCondition(() =>
					{
						// 売却前のポイント、通貨数を取得用
						int beforeCurrency = SingletonClass<ItemManager>.Instance.GetItemQuantity(ImportantItem.CurrencyMoney);
						int beforeExchangePoint = SingletonClass<ItemManager>.Instance.GetItemQuantity(ImportantItem.CurrencyExchange);

						var sellShip = SingletonClass<FleetModelManager>.Instance.SellShipList.Values;
						// Empty slots hold null and are skipped; the ids are fixed here, so the
						// sell request uses the selection as it stood when the button was pressed.
						var ships =  sellShip.Where((ship) => ship.Value != null)
							.Select((ship) => ship.Value)
							.ToArray();
						var ids = ships.Select(ship => ship.Id).ToArray();
						// 艦艇売却確認ポップアップ表示
						SellShipConfirmPopupPresenter.Show(this.sellShipConfirmPopupPrefab, ships,
							() =>
							{
								// 艦艇売却通信
								SingletonClass<FleetModelManager>.Instance.ShipSellPlay(ids,
									() =>
									{
										// On success the confirm popup is closed, the result is
										// shown against the pre-sale balances, and Reset clears
										// the selection and rebuilds the list.
										SellConfirmPopupPresenterBase<ShipIconMini, ShipModel>.Close();
										//艦艇売却成功
										SellResultPopupPresenter.Show(this.sellResultPopupPrefab, SellResultPopupPresenter.SellType.Ship, new int[] { beforeCurrency, beforeExchangePoint });
										this.Reset();
									},
									() =>
									{
										// 最新のゲームデータの情報を取得
										SingletonClass<GameModel>.Instance.LoadData(() =>
										{
											this.OnInitialize();
											this.Reset();
										});
									});
							});
					});
				});

			// One subscription per slot: a null value hides that slot's small icon, and a ship
			// shows the icon and initialises it with that ship. AddTo ties each subscription to
			// this object's lifetime.
			foreach (var shipModel in SingletonClass<FleetModelManager>.Instance.SellShipList)
			{
				shipModel.Value.Subscribe((model) =>
				{
					if (model == null)
					{
						this.shipIconMini[shipModel.Key].gameObject.SetActive(false);
					}
					else
					{
						this.shipIconMini[shipModel.Key].gameObject.SetActive(true);
						this.shipIconMini[shipModel.Key].Init(model);
					}
				})
					.AddTo(this.gameObject);
			}
		}

		/// <summary>
		/// スクロールアイテム生成
		/// </summary>
		/// <param name="data">フィルターの条件</param>
		public override void CreateItem(ListFilterData data)
		{
			// ソートされた艦艇情報取得
			this.shipList = SingletonClass<GameModel>.Instance.GetSortedShipList(data, SortingBelongType.Descending, null);
			// ロック中・艦隊所属中でないものが先になるように並べ替え
			this.shipList = this.shipList.OrderBy((x) => x.IsLock || x.IsBelongFleet).ToArray();

			// OrderBy is stable, so the descending sort holds within each group, and sellable
			// ships (key false) come before locked or fleet ships (key true).
			this.sortedNum = this.shipList.Length;

			// オブジェクトプール初期化
			this.scroll.Init(this.view.Scroll, this.itemPrefab, true);
			// オブジェクトプールで艦艇の中アイコン生成
			this.scroll.Load(this.sortedNum,
				(item, index) =>
				{
					// The model is captured per item, so the detail and tap callbacks below act on
					// the ship this item is showing.
					var model = this.shipList[index];
					// 艦艇の中アイコンの初期化
					item.Init(model, IconMiddleBase.DetailButtonMode.LongPress);

					// 艦艇の中アイコンにフィルター条件設定
					item.SetFilterData(data);

					// アイコンの表示設定
					this.ShowState(model, item);
					item.SetOnDetailClose(() =>
					{
						// The ship can be locked from the detail view. A locked ship is dropped
						// from the reservation and unfocused, so it can no longer be sold.
						if (model.IsLock)
						{
							bool is_In_ReserveList = SingletonClass<FleetModelManager>.Instance.IsInShipSellList(model.Id);
							if (is_In_ReserveList)
							{
								// 売却予約リストから削除
								currentSelectNo--;
								SingletonClass<FleetModelManager>.Instance.RemoveSellShipList(model);
							}

							if (item.GetFocus())
							{
								item.SetFocus(false);
							}

							// A count of 12 makes SetView disable every unreserved icon; a count
							// of 11 (for example, after dropping from 12) re-enables them.
							if (this.currentSelectNo == MaxSellNum || this.currentSelectNo == 11)
							{
								this.SetView();
							}

							// 獲得予定
							this.SetAquireList();

							// Okボタン活性
							this.view.OkButton.Enable = !SingletonClass<FleetModelManager>.Instance.SellShipList.Values
								.Any(ship => ship.Value != null && (this.Check(ship.Value).HasFlag(SelectStateType.IsBelonging) || this.Check(ship.Value).HasFlag(SelectStateType.IsLocked)));
						}

						// 現在の売却状態を取得
						var current_state = this.Check(model);

						// アイコンの表示設定
						this.ShowState(model, item);

						// Okボタン活性
						this.view.OkButton.Enable = !SingletonClass<FleetModelManager>.Instance.SellShipList.Values
							.Any(ship => ship.Value != null && (this.Check(ship.Value).HasFlag(SelectStateType.IsBelonging) || this.Check(ship.Value).HasFlag(SelectStateType.IsLocked)));

					});

					// 売却予約リストに登録しているならアイコンフォーカス設定
					bool is_In_ReserveList = SingletonClass<FleetModelManager>.Instance.IsInShipSellList(this.shipList[index].Id);
					// Pooled items are reused, so focus is set again from the reservation every
					// time an item is loaded.
					item.SetFocus(is_In_ReserveList);

					// タップ監視
					item.SetObserverTimeZero(() =>
					{
						// Disabled items ignore taps. These are ships in a fleet, locked ships,
						// or, at the cap, ships that are not reserved.
						if (item.GetEnable())
						{
							// 売却予約リストに登録しているので確認
							bool is_Sell_Reserve = SingletonClass<FleetModelManager>.Instance.IsInShipSellList(this.shipList[index].Id);
							if (!is_Sell_Reserve)
							{
								// 上限を超えているなら該当しない
								if (this.currentSelectNo == MaxSellNum)
								{
									// At the cap a tap on an unreserved ship does nothing;
									// reserved ships can still be removed.
									return;
								}

								// 上限以下なので登録する
								this.currentSelectNo++;
								SingletonClass<FleetModelManager>.Instance.AddSellShipList(model);
							}
							else
							{
								// 売却予約から削除する
								this.currentSelectNo--;
								SingletonClass<FleetModelManager>.Instance.RemoveSellShipList(model);
							}

							// フォーカスのON/OFF
							item.SetFocus(!item.GetFocus());

							// Example: reserving a twelfth ship raises the count to 12 and
							// disables all the other icons; removing one gives 11, and SetView
							// enables them again through ShowState.
							if (this.currentSelectNo == MaxSellNum || this.currentSelectNo == 11)
							{
								this.SetView();
							}

							// 獲得予定
							this.SetAquireList();

							// Okボタン活性
							this.view.OkButton.Enable = !SingletonClass<FleetModelManager>.Instance.SellShipList.Values
								.Any(ship => ship.Value != null && (this.Check(ship.Value).HasFlag(SelectStateType.IsBelonging) || this.Check(ship.Value).HasFlag(SelectStateType.IsLocked)));
						}
					});

				});

			// 総艦艇数取得
			this.allNum = SingletonClass<GameModel>.Instance.PlayerModel.ContentsLimit.ShipCount;
			// 艦艇無しか/艦艇数更新
			this.view.NoValidItem.SetEnable(this.sortedNum);
			// Shows the listed ship count against the player's ship limit from ContentsLimit.
			this.view.SetItemNumber(this.sortedNum, this.allNum);
		}

		/// <summary>
		/// 引数の売却状態の状況をメッセージリストに変換
		/// </summary>
		/// <param name="state">現在の状態</param>
		/// <returns>売却状態の状況に変換されたメッセージリスト</returns>
		private string[] GetCriticalState(SelectStateType state)
		{
			// Messages are added in a fixed order, fleet membership first and lock second; None
			// yields an empty array.
			var list = new System.Collections.Generic.List<string>();
			if (state.HasFlag(SelectStateType.IsBelonging))
			{
				list.Add(this.GetMessage(SelectStateType.IsBelonging, MessageType.Ship));
			}

			if (state.HasFlag(SelectStateType.IsLocked))
			{
				list.Add(this.GetMessage(SelectStateType.IsLocked, MessageType.Common));
			}
			return list.ToArray();
		}

		/// <summary>
		/// アイコンの状態を表示させる
		/// </summary>
		/// <param name="model">艦艇データ</param>
		/// <param name="item">艦艇アイテム</param>
		private void ShowState(ShipModel model, ShipIconMiddle item)
		{
			// 艦艇の売却状態取得
			var state = this.Check(model);
			// メッセージを取得
			var massage = this.MakeMassage(state, MessageType.Ship);
			// A null message turns the effect off and leaves the item tappable.
			if (massage != null)
			{
				IconMiddleBase.TextEffectType type = IconMiddleBase.TextEffectType.Positive;
				// Example: a ship that is in a fleet gets the Negative effect and is disabled, so
				// it cannot be reserved.
				var is_Negative = (state.HasFlag(SelectStateType.IsBelonging) || state.HasFlag(SelectStateType.IsLocked));
				if (is_Negative)
				{
					type = IconMiddleBase.TextEffectType.Negative;
				}
				else
				{
					type = IconMiddleBase.TextEffectType.Positive;
				}

				//メッセージ番号をリセットして新規メッセージ群を追加
				item.ResetMessageNo();
				item.SetTextEffect(true, massage, type);
				item.SetEnable(!is_Negative);
			}
			else
			{
				item.SetTextEffect(false, massage, IconMiddleBase.TextEffectType.Positive);
				item.SetEnable(true);
			}
		}

		/// <summary>
		/// 艦艇が売却できる状態かの確認
		/// </summary>
		/// <param name="model">艦艇データ</param>
		/// <returns>艦艇の売却状態</returns>
		public SelectStateType Check(ShipModel model)
		{
			// 所属ステータスの確認
			SelectStateType state = SelectStateType.None;

			// 艦隊所属確認
			if (model.FleetId != 0)
			{
				// A nonzero FleetId means the ship is assigned to a fleet. The flags combine, so a
				// locked fleet ship returns IsBelonging | IsLocked.
				state |= SelectStateType.IsBelonging;
			}

			// 売却ロック確認
			if (model.IsLock)
			{
				state |= SelectStateType.IsLocked;
			}

			return state;
		}

		/// <summary>
		/// 売却条件を満たしているかの確認
		/// </summary>
		/// <param name="onOk">売却確定状態にするアクション</param>
		public void CheckCondition(System.Action onOk)
		{
			var sellShipList = SingletonClass<FleetModelManager>.Instance.SellShipList.Values;
			// With no reserved ship an error popup is shown and onOk is not called.
			var targetShipExists = sellShipList.Any(ship => ship.Value != null);
			if (!targetShipExists)
			{
				PopupWindowManager.Error(TextManager.Get(Fleet.NoOneSelected));
				return;
			}

			//所属, ロック状況を受けて、警告の種類を決定
			bool isAnyShipBelonging = sellShipList.Any(ship => ship.Value != null && this.Check(ship.Value).HasFlag(SelectStateType.IsBelonging));
			bool isAnyShipLocked    = sellShipList.Any(ship => ship.Value != null && this.Check(ship.Value).HasFlag(SelectStateType.IsLocked));

			SelectStateType state = SelectStateType.None;
			// Flags are collected across all reserved ships, so the message gives each reason
			// once, however many ships share it.
			if (isAnyShipBelonging) state |= SelectStateType.IsBelonging;
			if (isAnyShipLocked)    state |= SelectStateType.IsLocked;

			var contains = this.GetCriticalState(state);
			if (contains.Length > 0)
			{
				string mes = string.Empty;
				// Example: with both flags set, the text is a header line followed by two Contains
				// lines joined by newlines, with no trailing newline.
				mes += string.Format(TextManager.Get(Fleet.ReasonForNotDo), TextManager.Get(Fleet.Sell));
				mes += "\n";
				for (int i = 0; i < contains.Length; i++)
				{
					mes += string.Format(TextManager.Get(Fleet.Contains), contains[i]);
					if (i != contains.Length - 1)
					{
						mes += "\n";
					}
				}

				PopupWindowManager.Error(mes);
			}
			else
			{
				onOk();
			}

		}

		/// <summary>
		/// 予定獲得数
		/// </summary>
		private void SetAquireList()
		{
			ShipModel[] shipModel;
			int currencyNo = 0;
			int exchangePtNo = 0;
			var sellShip = SingletonClass<FleetModelManager>.Instance.SellShipList.Values;

			shipModel = sellShip
				.Where((ship) => ship.Value != null)
				.Select((ship) => ship.Value)
				.ToArray();

			// 予定獲得通貨
			for (int index = 0; index < shipModel.Length; index++)
			{
				// Each reserved ship's rarity selects its master entry, and the sell values are
				// summed. An empty selection shows 0 for both totals.
				currencyNo += SingletonClass<GameModel>.Instance.MasterModel.ShipRarityMasterModelList[shipModel[index].Rarity].SellCurrency;
				exchangePtNo += SingletonClass<GameModel>.Instance.MasterModel.ShipRarityMasterModelList[shipModel[index].Rarity].SellExchangePoint;
			}

			// The view stores these totals as well, so they can be read back later.
			this.view.SetCurrency(currencyNo);
			// 予定獲得交換ポイント
			this.view.SetExchangePoint(exchangePtNo);
		}

		/// <summary>
		/// 艦艇リストのUI上のステータスの更新
		/// </summary>
		private void SetView()
		{
			// ForLoop visits the pooled items, and each item's index points into shipList.
			this.scroll.ForLoop((ShipIconMiddle item, int index) =>
			{
				// 売却上限に達しているなら売却予約に登録されていない艦艇を無効化する
				if (this.currentSelectNo == MaxSellNum)
				{
					var is_In_ReserveList = SingletonClass<FleetModelManager>.Instance.IsInShipSellList(this.shipList[index].Id);
					if (!is_In_ReserveList)
					{
						item.SetEnable(false);
					}
				}
				// 売却上限に達する直前なら売却予約に登録されてない艦艇を有効化する
				else if (this.currentSelectNo == 11)
				{
					var model = this.shipList[index];
					// Enabling first and then calling ShowState disables again the ships that are
					// in a fleet or locked.
					item.SetEnable(true);
					this.ShowState(model, item);
				}
			});
		}

		/// <summary>
		/// 売却の選択をリセットする
		/// </summary>
		public void Reset()
		{
			// Clears the reservation and rebuilds the list with the current filter, so reused
			// items lose any stale focus.
			SingletonClass<FleetModelManager>.Instance.ClearSellShipList();
			this.currentSelectNo = 0;

			this.CreateItem(this.FilterData);
			this.view.OkButton.Enable = false;

			// 獲得予定のリセット
			this.SetAquireList();
		}

		/// <summary>
		/// 艦艇の小さいアイコンの生成
		/// </summary>
		private void CreateShipIconSmall()
		{
			for (int index = 0; index < this.shipIconMini.Length; index++)
			{
				// Each icon is parented to IconSmallBase without keeping its world position, and
				// stays hidden until its slot holds a ship.
				var shipIconSmallComponent = Instantiate(this.shipIconMiniPrefab, this.view.IconSmallBase, false);
				shipIconSmallComponent.gameObject.SetActive(false);
				this.shipIconMini[index] = shipIconSmallComponent;
			}
		}

	}
}
