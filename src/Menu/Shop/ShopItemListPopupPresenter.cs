/*
 * Builds the scrolling item list of a shop popup in one of two modes, picked by the model's shop
 * type. For Store, InitializeIngotStore registers callbacks with IAPManager and initializes it
 * with the product ids. The product callback fills the list, and a tap passes the spending-limit
 * check and starts a store purchase. The receipt is checked with the server before the completion
 * popup, an optional VIP rank-up effect, onEndPurchase and a list reload. Debug mode sends a debug
 * purchase instead. Other shop types build the list directly, and a tap opens a confirmation popup
 * whose purchase refreshes the list and opens a result popup.
 */
namespace Marine.Menu.Shop
{
	using System.Linq;
	using UniRx;
	using UnityEngine;
	using VELBEVEX;
	using VELBEVEX.Network;
	using Marine.Purchase;

	/// <summary>ショップアイテムのリストを表示するポップアップのPresenter</summary>
	public class ShopItemListPopupPresenter : PopupPresenterBase
	{
		[SerializeField] private ShopItemListPopupView view = null;
		[SerializeField] private ShopItem itemPrefab = null;
		[SerializeField] private PurchaseConfirmPopupPresenter confirmPrefab = null;
		[SerializeField] private PurchaseResultPopupPresenter resultPrefab = null;
		[SerializeField] private VipRankup vipRankup = null;
		private ScrollAssistant<ShopItem> scroll = new ScrollAssistant<ShopItem>();
		private ShopItemModel itemModel = null;
		private ShopType type;
		private System.Action onEndPurchase;
		private System.Action onCloseEvent;


		/// <summary>初期化</summary>
		/// <param name="model">アイテム情報</param>
		/// <param name="closeEvent">ウィンドウを閉じる時に呼ぶイベント</param>
		/// <param name="onEndPurchase">購入処理が終了したあとに呼ぶイベント</param>
		public void Init(ShopItemModel model, System.Action closeEvent, System.Action onEndPurchase = null)
		{
			this.itemModel = model;
			this.onEndPurchase = onEndPurchase;
			this.onCloseEvent = closeEvent;
			
			// クローズボタンにイベントを設定
			this.view.CloseButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
			{
				// 閉じるイベントの実行
				if (this.onCloseEvent != null)
				{
					this.onCloseEvent();
				}
			});

			// Only Store goes through in-app purchasing; the view draws Ingot shops with the same
			// ingot panel, but they use the ordinary list and confirmation popup.
			if (model.ShopType == ShopType.Store)
			{
				// アイテムの作成
				this.InitializeIngotStore();

				// 支払い方法
				this.view.PaymentLawButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
				{
					PopupWindowManager.OpenWebView(Marine.WebView.WebViewModel.GetUrl(Marine.WebView.AccessType.PaymentAndroid), null, null);
				});
				
				// 特商法
				this.view.SpecifiedLawButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
				{
					PopupWindowManager.OpenWebView(Marine.WebView.WebViewModel.GetUrl(Marine.WebView.AccessType.PaymentSpecified), null, null);
				});
			}
			else
			{
				// アイテムの作成
				this.CreateList();
			}
		}


		/// <summary>レシートの検証と、計上中に発生したエラーのユーザへの通知</summary>
		/// <param name="item">確認するアイテム情報</param>
		/// <param name="payload">支払い情報</param>
		private void ValidateIAPReceipt(UnityEngine.Purchasing.Product item, string payload, System.Action succeeded, System.Action failed)
		{
			// Sends the store product id and receipt payload to the server; on success, succeeded
			// runs at once, before the completion popup, so it does not wait for the user to
			// dismiss it.
			SingletonClass<PurchaseModel>.Instance.SendPurchaseBuyRequest(item.definition.id, payload,
			productName =>
			{
				succeeded();

				// 購入完了ポップアップの表示
				PopupWindowManager.Open(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Purchase.PurchaseCompleted), string.Format(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Purchase.PurchaseCompletedMessage), productName), () =>
				{
					// Reads the held ingot counts from ItemManager rather than from the model's
					// player info.
					this.view.UpdateIngot();
					
					var player = GameModel.Instance.PlayerModel;
					// ランクアップしているなら、ランクアップ演出
					if (player.IsVipRankup)
					{
						// With a rank-up, the effect runs first, and onEndPurchase and the list
						// reload wait for its completion callback; without one, they run
						// immediately.
						this.vipRankup.Init(player.VipRank, player.IconId, ()=>
						{
							if (this.onEndPurchase != null)
							{
								this.onEndPurchase();
							}
							
							// 商品リストを再取得
							this.RefreshIngotStore();
						});
					}
					else
					{
						if (this.onEndPurchase != null)
						{
							this.onEndPurchase();
						}
					
						// 商品リストを再取得
						this.RefreshIngotStore();
					}
				}, false);
			},
			error =>
			{
				// Any level other than Others offers a retry that resends the same product and
				// payload through this method, as often as the user retries; Others shows an error
				// and then reports failure through failed.
				if (error.ErrorLevel != ErrorLevel.Others)
				{
					// ネットワークエラー（リトライ）
					PopupWindowManager.NetworkError(error.Message, () =>
					{
						this.ValidateIAPReceipt(item, payload, succeeded, failed);
					});
				}
				else
				{
					// 他の場合エラーポップアップ
					PopupWindowManager.Error(error.Message, () =>
					{
						failed();
					});
				}
			});
		}


		/// <summary>アイテムの作成（アプリ内課金用）</summary>
		/// <param name="createdListEvent">作成が終了した際に実行するイベント</param>
		private void InitializeIngotStore(System.Action createdListEvent = null)
		{
			// Debug mode fills the list from the model without contacting the store and buys
			// through a debug request, then runs the same completion sequence as a real purchase.
			if (VELBEVEX.BasicConfig.Instance.IsDebugMode)
			{
				// Debugモードの場合、デバッグデータのリスト表示
				this.view.UpdateData(this.itemModel);
				this.scroll.Init(this.view.Scroll, this.itemPrefab, false);

				// 商品リスト作成
				this.scroll.Clear();
				// The list is cleared before one row is added per item because this method also
				// runs on every refresh.
				this.scroll.Add(this.itemModel.ShopItemList.Count());
				this.scroll.ForLoop((item, index) =>
				{
					// ショップデータの取り出し
					var itemData = this.itemModel.ShopItemList[index];

					// セットアップ
					item.InitAsStoreProduct(itemData);

					item.SetObserver(() =>
					{
						// 購入確認
						this.CheckPurchaseLimit(itemData.Cost, () =>
						{
							SingletonClass<DebugModel>.Instance.SendDebugPurchaseRequest(itemData.ProductId, () =>
							{
								PopupWindowManager.Open("購入完了(デバッグ)", string.Format(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Purchase.PurchaseCompletedMessage), itemData.Name), () =>
								{
									this.view.UpdateIngot();
					
									var player = GameModel.Instance.PlayerModel;
									// ランクアップしているなら、ランクアップ演出
									if (player.IsVipRankup)
									{
										this.vipRankup.Init(player.VipRank, player.IconId, ()=>
										{
											if (this.onEndPurchase != null)
											{
												this.onEndPurchase();
											}
											
											// 商品リストを再取得
											this.RefreshIngotStore();
										});
									}
									else
									{
										if (this.onEndPurchase != null)
										{
											this.onEndPurchase();
										}
										
										// 商品リストを再取得
										this.RefreshIngotStore();
									}
								}, false);
							});
						});
					});
				});
				
				// イベント実行
				if(createdListEvent != null)
				{
					createdListEvent.Invoke();
				}
			}
			else
			{
				// 課金商品取得時の動作
				IAPManager.GetProductDelegate GetProductsEvent = items =>
				{
					// データをセットアップ
					this.view.UpdateData(this.itemModel);
					this.scroll.Init(this.view.Scroll, this.itemPrefab, false);

					// 商品リスト作成
					this.scroll.Clear();
					this.scroll.Add(this.itemModel.ShopItemList.Count());
					this.scroll.ForLoop((item, index) =>
					{
						// ショップデータの取り出し
						var itemData = this.itemModel.ShopItemList[index];

						// セットアップ
						item.InitAsStoreProduct(itemData);
						// Looks up, once while the list is built, the store product whose id
						// matches the item's ProductId; the tap handler captures this result.
						var p = items.FirstOrDefault(x => x.definition.id.Equals(itemData.ProductId));

						// 購入をした際の動作
						item.SetObserver(() =>
						{
							// 購入確認
							this.CheckPurchaseLimit(itemData.Cost , () =>
							{
								// 処理中タップブロック
								UIManager.ForceBlock(true);
								// Input blocking and screenshot disabling started here are turned
								// off only in the SendReceiptEvent and ErrorEvent delegates below,
								// so any new way for a purchase to end must undo them too.
								SmartBeat.SmartBeat.disableScreenshot();
								
								IAPManager.Instance.ExecPurchase(p);
							});
						});
					});
					
					// イベント実行
					if(createdListEvent != null)
					{
						createdListEvent();
					}
				};
				
				// レシート送信時の動作
				IAPManager.SendReceiptDelegate SendReceiptEvent =(item, payload, succeeded, failed) =>
				{
					// 処理タップロック解除
					UIManager.ForceBlock(false);
					SmartBeat.SmartBeat.enableScreenshot();

					this.ValidateIAPReceipt(item, payload, succeeded, failed);
				};

				var ErrorEvent = new IAPManager.ErrorDelegate(errorType =>
				{
					// 処理タップロック解除
					UIManager.ForceBlock(false);
					SmartBeat.SmartBeat.enableScreenshot();
					
					// エラーポップアップ
					PopupWindowManager.Error(IAPManager.Instance.GetErrorMessage(errorType), null);
				});

				// 課金用の商品IDを設定して初期化
				var ids = this.itemModel.ShopItemList.Select(x => x.ProductId).ToArray();
				// Callbacks are registered before Initialize so they are in place when
				// initialization reports products or errors; RefreshIngotStore repeats both calls
				// with the reloaded ids.
				IAPManager.Instance.SetEvent(SendReceiptEvent, GetProductsEvent, ErrorEvent);
				IAPManager.Instance.Initialize(ids);
			}
		}


		/// <summary>アプリ内課金商品リストの再作成</summary>
		private void RefreshIngotStore()
		{
			// アイテム再取得
			SingletonClass<ShopModel>.Instance.LoadItemList(1, itemModel =>
			{
				this.itemModel = itemModel;
				// Captured before the rebuild and put back in the completion callback, so a
				// position of 0.4 (1 is the top, 0 the bottom) is still 0.4 after the reload.
				var scrollPos = this.view.Scroll.verticalNormalizedPosition;
				this.InitializeIngotStore(() =>
				{
					this.view.Scroll.verticalNormalizedPosition = scrollPos;
				});
			},
			ex =>
			{
				// Errors at level Others show the network-error popup and close the shop when it
				// is dismissed; any other level closes the shop at once.
				if (ex.ErrorLevel == ErrorLevel.Others)
				{
					// ネットワークエラーポップアップ
					PopupWindowManager.NetworkError(ex.Message, () =>
					{
						if (this.onCloseEvent != null)
						{
							this.onCloseEvent();
						}
					});
				}
				else if (this.onCloseEvent != null)
				{
					this.onCloseEvent();
				}
			});
		}


		/// <summary>アイテムの作成</summary>
		private void CreateList()
		{
			// データをセットアップ
			this.view.UpdateData(this.itemModel);
			// The helper is initialized only here and RefreshList reuses it; no Clear is needed
			// because only Init calls this method.
			this.scroll.Init(this.view.Scroll, this.itemPrefab, false);

			// 商品リスト作成
			this.scroll.Add(this.itemModel.ShopItemList.Count());
			this.scroll.ForLoop((item, index) =>
			{
				// ショップデータの取り出し
				var itemData = this.itemModel.ShopItemList[index];
				// セットアップ
				item.Init(itemData);
				// ボタン押下イベント紐付け
				item.SetObserver(() =>
				{
					this.ShowConfirmPopup(itemData);
				});
			});
		}


		/// <summary>商品リストの再作成</summary>
		private void RefreshList()
		{
			var scrollPos = this.view.Scroll.verticalNormalizedPosition;

			// 商品リスト作成
			this.scroll.Clear();
			this.scroll.Add(this.itemModel.ShopItemList.Count());
			this.scroll.ForLoop((item, index) =>
			{
				// ショップデータの取り出し
				var itemData = this.itemModel.ShopItemList[index];
				// セットアップ
				item.Init(itemData);
				// ボタン押下イベント紐付け
				item.SetObserver(() =>
				{
					this.ShowConfirmPopup(itemData);
				});
			});

			this.view.Scroll.verticalNormalizedPosition = scrollPos;

			// データをセットアップ
			this.view.UpdateData(this.itemModel);
			// Runs after UpdateData so the ingot texts end up with ItemManager's counts rather
			// than the player info in the model.
			this.view.UpdateIngot();
		}


		/// <summary>購買ポップアップ作成</summary>
		/// <param name="itemData">購入アイテムデータ</param>
		private void ShowConfirmPopup(ShopItemModel.ShopItemData itemData)
		{
			// Each popup works on its own copy of the prefab, which the close callback given to
			// PopupWindowManager destroys; both button handlers reach that through popup.Close.
			var confirmPopup = Instantiate(this.confirmPrefab);
			var popup = PopupWindowManager.Open(confirmPopup, () =>
			{
				Destroy(confirmPopup.gameObject);
			});

			confirmPopup.Init(this.itemModel.PlayerInfo, itemData, () =>
			{
				popup.Close();
			});
			confirmPopup.SetObservable(() =>
			{
				// 購入処理
				this.itemModel.PurchaseItem(itemData.Id, () =>
				{
					// 購入数を更新し、リストをリフレッシュ
					this.RefreshList();
					// The list is refreshed before this popup closes and the result popup opens;
					// IsPresent from the model decides whether the result shows the present
					// announcement.
					popup.Close();

					// 購入完了アナウンスポップアップ
					this.ShowPurchaseResultPoup(itemData, this.itemModel.IsPresent);
				},
				error =>
				{
					// 警告ポップアップ
					popup.Close();
					PopupWindowManager.Warning(error.Message, null);
				});
			}, () =>
			{
				// 購入数を更新し、リストをリフレッシュ
				this.RefreshList();
			});
		}


		/// <summary>購入完了ポップアップ作成</summary>
		/// <param name="itemData">アイテム情報</param>
		/// <param name="isPresent">trueならギフトボックスに送ったアナウンスを表示</param>
		private void ShowPurchaseResultPoup(ShopItemModel.ShopItemData itemData, bool isPresent)
		{
			var resultPopup = Instantiate(this.resultPrefab);
			resultPopup.Init(itemData, isPresent);
			var popup = PopupWindowManager.Open(resultPopup, () =>
			{
				Destroy(resultPopup.gameObject);
			});

			resultPopup.SetObservable(() =>
			{
				popup.Close();
			});
		}


		/// <summary>購入時の課金額上限チェック</summary>
		/// <param name="price">商品の値段</param>
		/// <param name="purchaseEvent">購入可能な場合に実行するイベント</param>
		private void CheckPurchaseLimit(int price, System.Action purchaseEvent)
		{
			// 購入ランクが3なら無条件
			if(GameModel.Instance.PlayerModel.PurchaseRank == 3)
			{
				// A PurchaseRank of exactly 3 skips the spending-limit check; every other rank
				// goes through the comparison below.
				purchaseEvent();
				return;
			}
			
			
			// 購入した際の値段が上限を超える際
			if(ShopModel.Instance.CurrentPurchase + price > ShopModel.Instance.MaxPurchase)
			{
				// 購入不可のアナウンスの表示
				PopupWindowManager.Open("購入不可", "課金可能額の上限を超えるため\n購入できません", null, false);
				// Logs the remaining allowance with digit grouping: a remaining 1234 prints
				// ¥1,234, and 0 prints ¥0 because the last placeholder is a 0 digit.
				Debug.LogWarning(string.Format("残り可能課金額: ¥{0:###,###,##0}", (ShopModel.Instance.MaxPurchase - ShopModel.Instance.CurrentPurchase)));
			}
			// そのほかは購入を許可
			else
			{
				// Reaching the limit exactly is allowed: with 9000 spent and a maximum of 10000, a
				// price of 1000 equals the maximum and goes ahead, while 1200 gives 10200 and is
				// refused.
				purchaseEvent();
			}
		}
	}
}
