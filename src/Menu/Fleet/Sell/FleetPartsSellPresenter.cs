/*
 * Drives the parts-selling screen. It fills a scroll list with the player's parts and lets the
 * player toggle up to twelve of them into a sell list held by FleetModelManager. The chosen parts
 * appear as mini icons, next to the total screws the sale would give. OnAwake builds the sell list
 * and the hidden icons once, OnInitialize clears the selection and rebuilds the list each time the
 * screen opens, and OnLoadCompleted wires the OK button and ties each sell-list slot to its icon.
 * currentSelectNo changes alongside each add to and remove from the shared list. OK checks the
 * selection, asks for confirmation, sells, shows the result and resets.
 */
using System;
using System.Linq;
using VELBEVEX.Text;
using Marine.Menu.Fleet.Popup;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Marine.Menu.Fleet.Sell
{
    /// <summary>
    /// 艦隊 部品売却
    /// </summary>
    public class FleetPartsSellPresenter : FleetPartsListPresenterBase
    {
        #region variable

        [SerializeField] private FleetPartsSellView view;

        /// <summary>
        /// Prefab copied twelve times by CreatePartsIconSmall to show the parts that are queued for
        /// sale.
        /// </summary>
        [SerializeField] private PartsIconMini partsIconMiniPrefab;

        [SerializeField] private SellPartsConfirmPopupPresenter sellPartsConfirmPopupPrefab;

        [SerializeField] private SellResultPopupPresenter sellResultPopupPrefab;

        /// <summary>
        /// Cap on parts selected at once, and also the size of partsIconMini. Sell-list keys are
        /// used as indices into that array, so they must fall within 0 to 11.
        /// </summary>
        private const int MaxSellNum = 12;

        /// <summary>
        /// Count of queued parts. A tap on an unselected row raises it, and a deselect or a lock on
        /// detail close lowers it. At MaxSellNum, new picks are refused.
        /// </summary>
        private int currentSelectNo;

        private PartsIconMini[] partsIconMini = new PartsIconMini[MaxSellNum];

        private SellResultPopupPresenter sellResultPopup;

        /// <summary>
        /// Rows of the scroll in display order. The row callbacks index into it, and CreateItem
        /// replaces it on each rebuild.
        /// </summary>
        private PartsModel[] partsList;

        #endregion variable

        #region function

        /// <summary>
        /// Runs once after the scene loads. The shared sell list and the twelve icons must both
        /// exist before OnLoadCompleted subscribes to the list's slots and writes to those icons.
        /// </summary>
        public override void OnAwake() // シーンロード完了後に1度だけ呼び出される
        {
            base.OnAwake();

            SingletonClass<FleetModelManager>.Instance.CreateSellPartsList();

            CreatePartsIconSmall();
        }

        /// <summary>
        /// Runs on each opening: empties the sell list, zeroes the count, rebuilds the scroll with
        /// the current filter, shows the screw total for the empty list and disables OK until a
        /// part is picked.
        /// </summary>
        public void OnInitialize() // 画面を開く度に呼び出される
        {
            SingletonClass<FleetModelManager>.Instance.ClearSellPartsList();

            currentSelectNo = 0;

            // スクロールビュー生成
            CreateItem(FilterData);

            SetAquireList();

            view.OkButton.Enable = false;
        }

        /// <summary>
        /// Each call adds new OK-button and slot subscriptions, all tied to this GameObject.
        /// </summary>
        public void OnLoadCompleted()
        {
            // OKボタンが押された処理
            view.OkButton
                .Button()
                .OnClickAsObservableWithTime(0.5f)
                .Subscribe(x =>
           {
               // The sale goes on only if CheckCondition finds at least one part and none that is
               // equipped or locked. The screw count is read before selling so the result popup
               // can compare it with the amount afterwards.
               CheckCondition(() =>
               {
                   // 売却前のネジ所持数
                    var beforeScrew = SingletonClass<ItemManager>.Instance.GetItemQuantity (ImportantItem.ResourceScrew) ;

                   // 売却予定リストを作成
                   var partsModelArray = SingletonClass<FleetModelManager>.Instance.SellPartsList.Values
                      .Where(p => p.Value != null).Select(p => p.Value).ToArray();

                   // The IDs are captured before the confirmation popup opens, and they are what
                   // PartsSellPlay receives.
                   var ids = partsModelArray.Select(p => p.Id).ToArray();

                   // 売却確認ポップアップを開く
                   SellPartsConfirmPopupPresenter.Show(sellPartsConfirmPopupPrefab, partsModelArray, () =>
                  {
                      // 了承された場合

                      SingletonClass<FleetModelManager>.Instance.PartsSellPlay(ids, () =>
                     {
                         // 売却後開いている画面を閉じる
                          SellConfirmPopupPresenterBase<PartsIconMini,PartsModel>.Close();
                         // The result popup gets the pre-sale screw count in a one-element array.
                         // If PartsSellPlay takes its second callback instead, the game data is
                         // reloaded and the list rebuilt.
                         SellResultPopupPresenter.Show(sellResultPopupPrefab, SellResultPopupPresenter.SellType.Parts,new[]{beforeScrew});

                         // 売却予定リストをリセットする
                         Reset();
                     }, () =>
                     {
                         // 売却済み状態だった場合、画面の再構築を行う

                         SingletonClass<GameModel>.Instance.LoadData(() =>
                        {
                            // 売却候補リストの初期化
                            OnInitialize();

                             // 売却予定リストをリセットする
                             Reset();
                        });
                     });
                  });
               });
           });

            // Each entry pairs a slot key with an observable part. A null value hides the mini
            // icon at that key, and a part shows the icon and fills it in.
            foreach (var partsModel in SingletonClass<FleetModelManager>.Instance.SellPartsList)
            {
                partsModel.Value.Subscribe(model =>
               {
                   if (model == null)
                   {
                       partsIconMini[partsModel.Key].gameObject.SetActive(false);
                   }
                   else
                   {
                       partsIconMini[partsModel.Key].gameObject.SetActive(true);
                       partsIconMini[partsModel.Key].Init(model);
                   }
               }).AddTo(gameObject);
            }
        }

        /// <summary>
        /// Rebuilds the scroll from the filter. The stable OrderBy keeps GameModel's sorting but
        /// moves locked or equipped parts to the end, since false sorts before true. For example,
        /// A(locked), B, C(equipped), D becomes B, D, A, C.
        /// </summary>
        public override void CreateItem(ListFilterData data)
        {
            partsList = SingletonClass<GameModel>.Instance.GetSortedPartsList(data, SortingBelongType.Descending, null);

            partsList = partsList.OrderBy(x => x.IsLock || x.IsBelong).ToArray ();
            sortedNum = partsList.Length;

            // スクロールビュー作成
            scroll.Init(view.Scroll, itemPrefab, true);

            scroll.Load(sortedNum, (item, index) =>
           {
               var model = partsList[index];

               // A long press opens the part's detail popup, whose closing is handled below.
               item.Init(model, IconMiddleBase.DetailButtonMode.LongPress);
               item.SetFilterData(data);

               ShowState(model, item);

               // The part may have been locked in the detail popup. A locked part is dropped from
               // the sell list and unfocused, then the screw total and the OK button are
               // refreshed.
               item.SetOnDetailClose(() =>
               {
                   if (model.IsLock)
                   {
                       bool isNow = SingletonClass<FleetModelManager>.Instance.IsInPartsSellList(partsList[index].Id);

                       //　売却対象であった場合
                       if (isNow)
                       {
                           currentSelectNo--;
                           SingletonClass<FleetModelManager>.Instance.RemoveSellPartsList(model);
                       }

                       if (item.GetFocus())
                           item.SetFocus(false);

                       //上限時もしくは限界突破時にポップアップが開かれた場合
                       if (currentSelectNo == MaxSellNum || currentSelectNo == MaxSellNum - 1)
                           SetView();

                       SetAquireList();

                       // OK stays disabled while any queued part is equipped or locked. An empty
                       // list makes Any false and so enables OK, and CheckCondition then reports
                       // that nothing is chosen.
                       view.OkButton.Enable =
                           !SingletonClass<FleetModelManager>.Instance.SellPartsList.Values.Any
                               (parts => parts.Value != null &&
                                   ((Check(parts.Value) & SelectStateType.IsBelonging) == SelectStateType.IsBelonging ||
                                   (Check(parts.Value) & SelectStateType.IsLocked) == SelectStateType.IsLocked));
                   }

                   // ポップアップを閉じた後、ロック状態等の変更がありうる為、モデルの状態を再取得して、パーツの見た目を変更する
                   Check(model);
                   ShowState(model, item);

                   // This repeats the check outside the lock branch, so OK also follows state
                   // changes when the part is not locked.
                   view.OkButton.Enable =
                       !SingletonClass<FleetModelManager>.Instance.SellPartsList.Values.Any
                           (parts => parts.Value != null &&
                           ((Check(parts.Value) & SelectStateType.IsBelonging) == SelectStateType.IsBelonging ||
                           (Check(parts.Value) & SelectStateType.IsLocked) == SelectStateType.IsLocked));
               });

               // Focus is read from the shared sell list, so a row shows as selected whenever its
               // part is already queued, as after a rebuild.
               bool isFocus = SingletonClass<FleetModelManager>.Instance.IsInPartsSellList(partsList[index].Id);

               item.SetFocus(isFocus);

               // Tap handler that acts only on enabled rows. It toggles the part in or out of the
               // sell list and flips the row's focus to match.
               item.SetObserverTimeZero(() =>
               {
                   if (item.GetEnable())
                   {
                       bool isNow = SingletonClass<FleetModelManager>.Instance.IsInPartsSellList(partsList[index].Id);

                       if (!isNow)
                       {
                           // At the cap the tap returns before anything changes, so focus, screws
                           // and OK stay as they were.
                           if (currentSelectNo == MaxSellNum)
                               return;

                           currentSelectNo++;

                           SingletonClass<FleetModelManager>.Instance.AddSellPartsList(model);
                       }
                       else
                       {
                           currentSelectNo--;

                           SingletonClass<FleetModelManager>.Instance.RemoveSellPartsList(model);
                       }

                       item.SetFocus(!item.GetFocus());

                       //上限時もしくは限界突破時にポップアップが開かれた場合
                       if (currentSelectNo == MaxSellNum || currentSelectNo == MaxSellNum - 1)
                           SetView();

                       // The screw total is summed again from the whole sell list after each
                       // change.
                       SetAquireList();

                       view.OkButton.Enable =
                           !SingletonClass<FleetModelManager>.Instance.SellPartsList.Values.Any
                               (parts => parts.Value != null &&
                               ((Check(parts.Value) & SelectStateType.IsBelonging) == SelectStateType.IsBelonging ||
                               (Check(parts.Value) & SelectStateType.IsLocked) == SelectStateType.IsLocked));
                   }
               });
           });

            allNum = SingletonClass<GameModel>.Instance.PlayerModel.ContentsLimit.PartsCount;

            view.NoValidItem.SetEnable(sortedNum);

            // Shows the count of listed parts against the player's parts capacity from
            // ContentsLimit.
            view.SetItemNumber(sortedNum, allNum);
        }

        /// <summary>
        /// Turns the equipped and locked flags of a combined state into their common messages,
        /// equipped first. A state with neither flag gives an empty array, which CheckCondition
        /// reads as no error.
        /// </summary>
        private string[] GetCriticalState(SelectStateType state)
        {
            var message = new System.Collections.Generic.List<string>();

            if ((state & SelectStateType.IsBelonging) == SelectStateType.IsBelonging)
            {
                message.Add(GetMessage(SelectStateType.IsBelonging, MessageType.Common));
            }

            if ((state & SelectStateType.IsLocked) == SelectStateType.IsLocked)
            {
                message.Add(GetMessage(SelectStateType.IsLocked, MessageType.Common));
            }

            return message.ToArray();
        }

        /// <summary>
        /// Labels a row by its part's state. If MakeMassage returns messages, an equipped or locked
        /// part gets the negative style and a disabled row, and any other part gets the positive
        /// style and stays enabled. If it returns none, the effect is turned off and the row
        /// enabled.
        /// </summary>
        private void ShowState(PartsModel model, PartsIconMiddle item)
        {
            var state = Check(model);

            string[] message = MakeMassage(state, MessageType.Common);

            if (message != null)
            {
                IconMiddleBase.TextEffectType textEffectType = IconMiddleBase.TextEffectType.Positive;

                var isCritical = (state & SelectStateType.IsBelonging) == SelectStateType.IsBelonging
                          || (state & SelectStateType.IsLocked) == SelectStateType.IsLocked;

                if (isCritical)
                {
                    textEffectType = IconMiddleBase.TextEffectType.Negative;
                }
                else
                {
                    textEffectType = IconMiddleBase.TextEffectType.Positive;
                }

                item.ResetMessageNo();
                item.SetTextEffect(true, message, textEffectType);

                // A disabled row ignores taps, because the tap handler checks GetEnable first.
                item.SetEnable(!isCritical);
            }
            else
            {
                item.SetTextEffect(false, message, IconMiddleBase.TextEffectType.Positive);
                item.SetEnable(true);
            }
        }

        /// <summary>
        /// A nonzero ShipId marks the part as equipped and IsLock marks it as locked. For example,
        /// ShipId 5 with IsLock true gives IsBelonging | IsLocked, and ShipId 0 unlocked gives
        /// None.
        /// </summary>
        public SelectStateType Check(PartsModel model)
        {
            var result = SelectStateType.None;

            if (model.ShipId != 0)
            {
                result |= SelectStateType.IsBelonging;
            }

            if (model.IsLock)
            {
                result |= SelectStateType.IsLocked;
            }

            return result;
        }

        /// <summary>
        /// Calls onOk only if the sell list holds at least one part and none of them is equipped or
        /// locked. Otherwise it shows an error popup and returns.
        /// </summary>
        public void CheckCondition(Action onOk)
        {
            var targetPartsExists = SingletonClass<FleetModelManager>.Instance.SellPartsList.Values.Any(
                parts => parts.Value != null);

            if (!targetPartsExists)
            {
                PopupWindowManager.Error(TextManager.Get(VELBEVEX.Text.Fleet.NoOneSelected), null);
                return;
            }

            // The flags are gathered across all queued parts, so one equipped part is enough to
            // block the whole sale.
            var isBelongingObserved = SingletonClass<FleetModelManager>.Instance.SellPartsList.Values.Any(
                parts => parts.Value != null &&
                        (Check(parts.Value) & SelectStateType.IsBelonging) == SelectStateType.IsBelonging);

            var isLockedObserved = SingletonClass<FleetModelManager>.Instance.SellPartsList.Values.Any(
                parts => parts.Value != null &&
                        (Check(parts.Value) & SelectStateType.IsLocked) == SelectStateType.IsLocked);

            var sellStatus = SelectStateType.None;

            if (isBelongingObserved)
            {
                sellStatus |= SelectStateType.IsBelonging;
            }

            if (isLockedObserved)
            {
                sellStatus |= SelectStateType.IsLocked;
            }

            var errorMessages = GetCriticalState(sellStatus);

            if (errorMessages.Length > 0)
            {
                string mess = string.Empty;

                // The message opens with the reason header, formatted with the dismantling term,
                // and then gives one Contains line per problem. With both flags set it has three
                // lines.
                mess +=  string.Format(TextManager.Get(VELBEVEX.Text.Fleet.ReasonForNotDo), 
                    TextManager.Get(VELBEVEX.Text.Fleet.Dismantling));
                mess += "\n";

                for (int i = 0; i < errorMessages.Length; i++)
                {
                    mess += string.Format(TextManager.Get(VELBEVEX.Text.Fleet.Contains), errorMessages[i]);

                    // Newlines go only between lines, so the message has no trailing newline.
                    if (i != errorMessages.Length - 1)
                    {
                        mess += "\n";
                    }
               }

                PopupWindowManager.Error(mess, null);

                return;
            }

            onOk();
        }

        /// <summary>
        /// Looks up each queued part's rarity in the master rarity table and adds its sell-screw
        /// value, then shows the sum; an empty list shows 0. For example, rarities selling for 10
        /// and 30 show 40.
        /// </summary>
        private void SetAquireList()
        {
            // 売却候補のパーツ
            var partsModelArray = SingletonClass<FleetModelManager>.Instance.SellPartsList.Values
                .Where(p => p.Value != null).Select(p => p.Value).ToArray();

            int screwNum = 0;

            // 売却で得るネジ数
            for (int i = 0; i < partsModelArray.Length; i++)
            {
                screwNum += SingletonClass<GameModel>.Instance.MasterModel.PartsRarityMasterModelList
                    [partsModelArray[i].Rarity].SellScrew;
            }

            view.SetScrew(screwNum);
        }

        /// <summary>
        /// Updates rows around the cap. At twelve, rows whose part is not queued are disabled. At
        /// eleven, rows are enabled again and ShowState disables equipped or locked parts once
        /// more.
        /// </summary>
        private void SetView()
        {
            scroll.ForLoop((item, index) =>
                {
                    if (currentSelectNo == MaxSellNum)
                    {
                        bool isSelect =SingletonClass<FleetModelManager>.Instance.IsInPartsSellList(partsList[index].Id);

                        if (!isSelect)
                        {
                            item.SetEnable(false);
                        }
                    }
                    else if (currentSelectNo == MaxSellNum - 1)
                    {
                        var model = partsList[index];

                        item.SetEnable(true);
                        ShowState(model, item);
                    }
                }
            );
        }

        // リセットトリガー
        public void Reset()
        {
            // リストの初期化、復元
            SingletonClass<FleetModelManager>.Instance.ClearSellPartsList();

            // スクロールビューの再構築
            currentSelectNo = 0;

            // Rows take their focus from the sell list, so rebuilding after the clear shows none
            // selected.
            CreateItem(FilterData);

            view.OkButton.Enable = false;

            SetAquireList();
        }

        /// <summary>
        /// Places the icons under the view's icon base, hidden until a sell-list slot holds a part.
        /// With false, they keep their layout relative to the parent.
        /// </summary>
        private void CreatePartsIconSmall()
        {
            for (int i = 0; i < partsIconMini.Length; i++)
            {
                var icon = Instantiate(partsIconMiniPrefab, view.IconSmallBase, false);
                icon.gameObject.SetActive(false);
                partsIconMini[i] = icon;
            }
        }

        #endregion function
    }
}
