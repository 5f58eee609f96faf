/*
 * Drives the sortie confirmation screen: a swipeable carousel of fleets, plus the current fleet's
 * formation, total capability, flagship and friend skills, ration slots and food balance. OnAwake
 * must run first to build the three reusable ShipGroup pages and the side widgets. OnInitialize
 * then loads the fleet and binds data, and OnLoadCompleted wires the input. Swipes and arrow
 * buttons change the shared currentPosX target, and Adsorb tweens the layer there. OnMove then
 * shifts SallyModelManager.CurrentFleetIndex and recycles the page that fell off one edge, and
 * SetShipGroupData refills the pages. A sortie passes through CheckCondition before BattleModel
 * sends the battle request.
 */
namespace Marine.Menu.Sally.Confirm
{
    using System.Linq;
	using System.Collections.Generic;
    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;
    using DG.Tweening;
    using VELBEVEX.Text;
    using VELBEVEX.Network;
    using System;
    using Marine.Battle;
    using Battle;
	using Marine.Tutorial;
	using Marine.Menu.Popup;
	using Marine.Menu.Stage.Area;

	public class SallyConfirmPresenter : MonoBehaviour
	{
		[SerializeField]
		private SallyConfirmView view = null;
		[SerializeField]
		private ShipGroup shipGroupPrefab = null;
		[SerializeField]
		private RationIconSmall rationIconPrefab = null;
		[SerializeField]
		private FormationIcon formationPrefab = null;
		[SerializeField]
		private DesignNumber designNumberPrefab = null;
		[SerializeField]
		private SkillBoard skillBoardPrefab = null;
		[SerializeField]
		private SwipeTools Swipe = default(SwipeTools);
		[SerializeField]
		private StaminaRecoverPopupPresenter staminaRecoverPrefab = null;
		[SerializeField]
		private SelectStaminaTicketsPopupPresenter selectStaminaTicketsPopupPrefab = null;
		[SerializeField]
		private SimpleYesNoPopupPresenter simpleYesNoPopupPrefab = null;
		[SerializeField]
		private SimpleYesNoPopupPresenter expeditionConfirmPrefab = null;
		[SerializeField]
		private EventDispatcher evTrigger = null;

		/// <summary>
		/// One icon per ration slot; OnInitialize indexes SallyModelManager.RationIds with these
		/// indices, so RationIds needs at least as many entries.
		/// </summary>
		private RationIconSmall[] rationIcon = new RationIconSmall[3];
		private FormationIcon formationIcon = null;
		private DesignNumber designNumber = null;

		/// <summary>
		/// Page spacing in layer units: pages sit one fleetWidth apart, and the swipe threshold and
		/// page recycling distance are derived from it.
		/// </summary>
		private int fleetWidth = 1216;
		/// <summary>
		/// Target x of the movable layer after the last committed page change; it starts at 0 and
		/// only ever changes by plus or minus fleetWidth.
		/// </summary>
		private int currentPosX = 0;
		private SkillBoard flagShipSkill = null;
		private SkillBoard friendShipSkill = null;
		
        private List<ShipGroup> shipGroup = new List<ShipGroup>();

        /// <summary>
        /// Counter cycled through 0, 1 and 2 by the arrow buttons, starting at the middle value.
        /// </summary>
        private int currentMovableNo = 1;

        /// <summary>
        /// Inspector-bound carousel controls: the two arrows, the drag area whose enabled flag
        /// gates swiping, and the layer that holds the pages.
        /// </summary>
        [Serializable]
        public struct SwipeTools
        {
            [SerializeField]
            private Button rightButton;
            [SerializeField]
            private Button leftButton;
            [SerializeField]
            private Button swipeArea;
            [SerializeField]
            private RectTransform movableLayer;

            public Button RightButton { get { return this.rightButton; } }
            public Button LeftButton { get { return this.leftButton; } }
            public Button SwipeArea { get { return this.swipeArea; } }
            public RectTransform MovableLayer { get { return this.movableLayer; } }
        }

        public void OnAwake()
		{
            // For i = 0, 1, 2 the pages land at x = -1216, 0 and 1216, giving previous, current
            // and next slots around the visible centre; OnMove recycles these three instead of
            // creating more.
            for (int i = 0; i < 3; i++)
			{
                var group = CreateShipGroup();
                this.shipGroup.Add(group);
                group.transform.localPosition = new Vector2(this.fleetWidth * (i-1), 0);
            }

            // 戦闘力
            this.designNumber = Instantiate(this.designNumberPrefab, this.view.CapabilityBase, false);
            this.designNumber.Align = TextAnchor.UpperRight;

			// 陣形
			this.CreateFormationIcon();

			// 食料表示
			this.CreateRationIcon();

			// フラグシップのスキル表示
			this.CreateSkill();
		}

		public void OnInitialize()
		{
			// Fleet data must be loaded before the ration subscriptions and SetShipGroupData below
			// read SallyModelManager.
			SingletonClass<SallyModelManager>.Instance.LoadFleet();

			for (var i = 0; i < this.rationIcon.Length; i++)
			{
				// Copy of the loop variable so each callback updates its own icon.
				var index = i;
				SingletonClass<SallyModelManager>.Instance
					.RationIds[i]
					.Subscribe(rationId =>
					{
						// Ration id 0 marks an empty slot and is shown as a blank icon; any other
						// id must be a key of RationList.
						if(rationId == 0)
						{
							this.rationIcon[index].SetData(null);
                            return;
                        }
                        var model = SingletonClass<SallyModelManager>.Instance.RationList[rationId];
						this.rationIcon[index].SetData(model);
					})
					.AddTo(this.gameObject);
			}

			// Fills all three pages with the current fleet and its wrap-around neighbours.
			this.SetShipGroupData(true);
            // Swipe controls are hidden when the player owns just one fleet.
            bool isSingle = SingletonClass<GameModel>.Instance.FleetModelList.Count == 1;
            this.SetView(isSingle);


            var index1 = SingletonClass<SallyModelManager>.Instance.CurrentFleetIndex;
            var fleetModel = SingletonClass<GameModel>.Instance.FleetModelList[index1];

            // パネルに情報をセットする
            formationIcon.SetData(fleetModel.Formation);
            this.SetRation();
        }

        public void OnLoadCompleted()
        {
            // DragTrigger.Dragのタイミングで出撃ボタンがタップがイベントが発火することを防ぐ
            evTrigger.StartDrag = this.SwipeStart;
            evTrigger.EndDrag = this.SwipeEnd;

            // Declared before the subscription so the handler can dispose of its own subscription.
            IDisposable disposable = null;
            disposable = this.view.SallyButton.Button().OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
				if (GameManager.IsTutorialEnd)
				{
					this.OnSally();
				}
				else
				{
					// During the tutorial the sortie button works only once: the first tap
					// disposes the subscription, so later taps do nothing.
					disposable.Dispose();
					disposable = null;
					// At the SallyInfo1 tutorial step the sortie waits until the manual popup
					// closes.
					if (SingletonClass<TutorialModel>.Instance.CurrentProgressType == ProgressType.SallyInfo1)
					{
						PopupWindowManager.Manual(SingletonClass<TutorialModel>.Instance.SallyManual, () =>
						{
							this.OnSally();
						});
					}
					else
					{
						this.OnSally();
					}
				}
            });

			this.view.EditButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
			{
                // 出撃編成を保存する
				SingletonClass<SallyModelManager>.Instance.SaveFleet();
				SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("FleetEdit", null, null, false, TransitionType.Loading);
			});
            // Right arrow: the target moves one page left, which OnMove treats as advancing to the
            // next fleet (isLeft true).
            this.Swipe.RightButton.OnClickAsObservableWithTime(0.5f).Subscribe(_=> {
                this.currentMovableNo--;
                if (this.currentMovableNo < 0)
                {
                    this.currentMovableNo = 2;
                }

                this.currentPosX -= this.fleetWidth;
                Adsorb(true, true);
            });
            // Left arrow mirrors the right arrow: the target moves one page right and OnMove steps
            // to the previous fleet.
            this.Swipe.LeftButton.OnClickAsObservableWithTime(0.5f).Subscribe(_=> {
                this.currentMovableNo++;
                if (this.currentMovableNo > 2)
                {
                    this.currentMovableNo = 0;
                }

                this.currentPosX += this.fleetWidth;
                Adsorb(false, true);
            });
        }

		private void OnSally()
		{
			// 出撃する艦隊を選択する
			SingletonClass<SallyModelManager>.Instance.FleetIndex = SingletonClass<SallyModelManager>.Instance.CurrentFleetIndex;

			// FleetIndex is copied before CheckCondition, and the lambda resolves it against the
			// released-fleet list, the same filtered list the carousel indexes.
			this.CheckCondition(() =>
			{
				var sallyFleet = SingletonClass<GameModel>.Instance.FleetModelList
					.Where(model => model.ReleaseLevel == 0).ToList()[SingletonClass<SallyModelManager>.Instance.FleetIndex];
				SingletonClass<BattleModel>.Instance.SetSelectedFleetId(
					sallyFleet.Id);
				SingletonClass<BattleModel>.Instance.SetSelectedFormationId(
					sallyFleet.FormationId);
				// Only filled ration slots are sent, because ids equal to 0 are dropped.
				SingletonClass<BattleModel>.Instance.SetSelectedRationIdArray(
					SingletonClass<SallyModelManager>.Instance.RationIds.Select(rationId => rationId.Value)
						.Where(id => id != 0).ToArray());
				SingletonClass<BattleModel>.Instance.SendBattlePlayRequest(() =>
				{
					TransitionManager.FadeIn("Battle", TransitionType.Battle);
				},(ex) =>
				{
					// Only errors at ErrorLevel.Others show a popup with the server message; the
					// short-stamina case passes an empty callback, and other codes pass null.
					if (ex.ErrorLevel == ErrorLevel.Others)
					{
						var code = (NetworkResultCode)ex.ErrorId;
						switch (code)
						{
							case NetworkResultCode.BattleShortStamina:
								PopupWindowManager.NetworkError(ex.Message, () =>
								{

								});
								break;

							default:
								PopupWindowManager.NetworkError(ex.Message, null);
								break;
						}
					}
					else
					{
						// 通信エラーで他で処理が出来ない問い合わせ画面（OKは一つのイベント選択画面に戻る）
						if (SingletonClass<BattleModel>.Instance.CurrentBattleType == BattleModel.BattleType.Daily)
						{
							SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("EventSelect", null, null, false, TransitionType.Loading);
						}
					}
				});
			});
		}

        private void SwipeStart()
        {
            // Swiping is off when SetView disabled the area for a single fleet.
            if (this.Swipe.SwipeArea.enabled == false)
            {
                return;
            }

            IObservable<Vector3> mouseDragObservable = Observable.EveryUpdate()
                .Select(_ =>
                {
                    return Input.mousePosition;
                });
            IObservable<long> mouseUpObservable = Observable.EveryUpdate()
                .Where(_ =>
                {
                    return Input.GetMouseButtonUp(0);
                })
                .First();
            // Positions are grouped in batches of three frames. Each batch moves the layer by the
            // x distance from its first sample to its last, and sampling stops when the left
            // button is released. Example: samples at x 100, 110 and 125 move the layer 25 units
            // right.
            mouseDragObservable.Buffer(3).TakeUntil(mouseUpObservable)
                .Subscribe(diff =>
                {
                    var width = diff[diff.Count - 1].x - diff[0].x;
                    var localPosition = this.Swipe.MovableLayer.localPosition;
                    localPosition.x += width;
                    this.Swipe.MovableLayer.localPosition = localPosition;
                });
        }

        private void SwipeEnd()
        {
            if (this.Swipe.SwipeArea.enabled == false)
            {
                return;
            }

            var isLeft = true;
            var isNextReport = false;

            // The commit threshold is fleetWidth / 6 = 202 by integer division. Example with
            // currentPosX 0: a layer at x 250 commits to 1216 and shows the previous fleet, and a
            // layer at -250 commits to -1216 and shows the next. Anything from -202 to 202 snaps
            // back to 0 with no fleet change.
            if (this.currentPosX + (this.fleetWidth / 6) < this.Swipe.MovableLayer.localPosition.x)
            {
                this.currentPosX += this.fleetWidth;
                isLeft = false;
                isNextReport = true;
            }
            else if (this.currentPosX - (this.fleetWidth / 6) > this.Swipe.MovableLayer.localPosition.x)
            {
                this.currentPosX -= this.fleetWidth;
                isLeft = true;
                isNextReport = true;
            }

            Adsorb(isLeft, isNextReport);
        }

        private void Adsorb(bool isLeft, bool isNextReport = true)
        {
            // Tweens the layer to currentPosX over 0.3 seconds, keeping its y, and calls OnMove
            // only on completion, so the fleet index and pages change after the motion ends.
            DOTween.To(() =>
            {
                return Swipe.MovableLayer.localPosition;
            },
            x =>
            {
                Swipe.MovableLayer.localPosition = x;
            },
            new Vector3(this.currentPosX, Swipe.MovableLayer.localPosition.y, 0),
            0.3f).OnComplete(() =>
            {
                this.OnMove(isLeft, isNextReport);
            });
        }

        private void OnMove(bool isLeft, bool isNextReport)
        {
            // 艦隊を複数持っているとき、リリース時間が過ぎている艦隊は使用しない
			var models = SingletonClass<GameModel>.Instance.FleetModelList
				.Where(model => model.ReleaseLevel == 0).ToList();

            // With isNextReport false the swipe snapped back, so no index or page moves.
            if (isNextReport)
            {
                if (isLeft)
                {
                    // Moving left shows the next released fleet, wrapping from the last back to 0.
                    var index = SingletonClass<SallyModelManager>.Instance.CurrentFleetIndex + 1;
                    if (index > models.Count - 1)
                    {
                        index = 0;
                    }
                    SingletonClass<SallyModelManager>.Instance.CurrentFleetIndex = index;

                    // The leftmost page is now two pages off screen, so it jumps right by 3 × 1216
                    // = 3648. Example: with pages at -1216, 0 and 1216 and the layer moved to
                    // -1216, the page at -1216 moves to 2432 and becomes the new next page.
                    var list = this.shipGroup.Select(s => s.transform);
                    var target = list.OrderBy(t => t.localPosition.x).First();
                    var localPosition = target.localPosition;
                    localPosition.x += this.fleetWidth * this.shipGroup.Count;
                    target.localPosition = localPosition;
                }
                else
                {
                    // Mirror case: step to the previous fleet, wrapping from 0 to the last, and
                    // move the rightmost page left by 3648.
                    var index = SingletonClass<SallyModelManager>.Instance.CurrentFleetIndex - 1;
                    if (index < 0)
                    {
                        index = models.Count - 1;
                    }
                    SingletonClass<SallyModelManager>.Instance.CurrentFleetIndex = index;

                    var list = this.shipGroup.Select(s => s.transform);
                    var target = list.OrderBy(t => t.localPosition.x).Last();
                    var localPosition = target.localPosition;
                    localPosition.x -= this.fleetWidth * this.shipGroup.Count;
                    target.localPosition = localPosition;
                }
            }

            // Pages are refilled only when the fleet index changed.
            this.SetShipGroupData(isNextReport);
        }

		private ShipGroup CreateShipGroup()
		{
            var group = Instantiate(this.shipGroupPrefab, this.Swipe.MovableLayer, false);
            group.CreateFleet();
            return group;
        }

        /// <summary>
        /// CurrentFleetIndex must be a valid index into the released-fleet list; an empty list
        /// makes the indexing below throw. With one released fleet, all three pages show that
        /// fleet. With two, the previous and next pages show the same fleet.
        /// </summary>
        private void SetShipGroupData(bool isNext = true)
		{
			// 艦隊を複数持っているとき、リリース時間が過ぎている艦隊は使用しない
			var models = SingletonClass<GameModel>.Instance.FleetModelList
				.Where(fleetmodel => fleetmodel.ReleaseLevel == 0).ToList();

            var index = SingletonClass<SallyModelManager>.Instance.CurrentFleetIndex - 1;
            if (index < 0)
            {
                index = models.Count - 1;
            }

            var nextIndex = SingletonClass<SallyModelManager>.Instance.CurrentFleetIndex + 1;
            if (nextIndex == models.Count)
            {
                nextIndex = 0;
            }

            var model = models[SingletonClass<SallyModelManager>.Instance.CurrentFleetIndex];
            var prevModel = models[index];
            var nextModel = models[nextIndex];

            // Sorting by x is needed because OnMove repositions pages, so list order no longer
            // matches screen order.
            var ships = this.shipGroup.OrderBy(t => t.transform.localPosition.x).ToArray();

            // With isNext false the method returns before touching any page or widget.
            if (!isNext)
            {
                return;
            }

            // Stage model passed to each page for weather display; when it is null,
            // ShipGroup.SetData skips the weather step.
            var pretendResult = SingletonClass<SallyModelManager>.Instance.SelectedAreaStageModel;

            var prev = ships[0];
            var middle = ships[1];
            var next = ships[2];

            prev.SetData(prevModel, pretendResult);
            middle.SetData(model, pretendResult);
            next.SetData(nextModel, pretendResult);

            // 出撃ボタン有効
			this.view.SallyButton.Enable = (SingletonClass<SallyModelManager>.Instance.FleetState == SallyState.None);

			// 陣形
			formationIcon.SetData(model.Formation);
			this.formationIcon.SetTextColor(true);

            // 戦闘力
            this.designNumber.SetNo(model.TotalCapability);
            this.view.SetFleetNo(model.Id);

            // スキル
            bool isShip = model.ShipList.Length > 0;
            // The first ship in ShipList is treated as the flagship; an empty fleet clears the
            // skill board.
            if (isShip)
            {
                this.flagShipSkill.SetData(model.ShipList[0]);
            }
            else
            {
                this.flagShipSkill.SetData(null);
            }

            // 常備船スキル
            if(this.friendShipSkill.IsInit)
            {
                // The friend skill board is refreshed only once it reports IsInit.
                this.friendShipSkill.SetFriendData(SingletonClass<SallyModelManager>.Instance.FriendModel);
            }
        }

        /// <summary>
        /// Tapping slot n saves the fleet, records n and its current ration id for the ration
        /// editing scene, then switches to SallyRation; each subscription lives as long as its
        /// icon.
        /// </summary>
        private void CreateRationIcon()
		{
			for (var i = 0; i < this.rationIcon.Length; i++)
			{
				var index = i;
                var instance = Instantiate(rationIconPrefab, view.RationBase, false);
                this.rationIcon[index] = instance;
                this.rationIcon[index].Button.OnClickAsObservableWithTime(0.5f)
                    .Subscribe(_ =>
                    {
						// 出撃編成を保存する
						SingletonClass<SallyModelManager>.Instance.SaveFleet();

                        var rationId = SingletonClass<SallyModelManager>.Instance.RationIds[index].Value;

						// 食糧編成シーンで利用する情報を保存する
                        SingletonClass<SallyModelManager>.Instance.SetEditingRation(index, rationId);

						SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("SallyRation", null, null, false, TransitionType.Loading);
					})
                    .AddTo(this.rationIcon[index]);
			}
		}

		/// <summary>
		/// Shows the fleet's total food need against the player's food stock; SetFood turns it red
		/// when the stock is short.
		/// </summary>
		private void SetRation()
		{
			// 食料
			this.view.SetFood(SingletonClass<SallyModelManager>.Instance.TotalNeedFood,
				SingletonClass<SallyModelManager>.Instance.PlayerInfoModel.Food.Quantity);
		}

		/// <summary>
		/// Tapping the icon opens SallyFormation, unless the selected fleet is on an expedition, in
		/// which case a yes/no popup offers the Expedition scene. The fleet is saved before either
		/// scene change so the current edits persist.
		/// </summary>
		private void CreateFormationIcon()
		{
			this.formationIcon = Instantiate(this.formationPrefab, this.view.FormationBase, false);
			this.formationIcon.SetObserver(() =>
			{
				var model = SingletonClass<SallyModelManager>.Instance.SelectFleetModel;
				if (model.Expedition.IsExpedition)
				{
					string title = TextManager.Get(Sally.FleetInExpedition);
					string text = TextManager.Get(Sally.ExpeditionDescription);
					SimpleYesNoPopupPresenter.Create(expeditionConfirmPrefab, title, text,
					() =>
					{
						SingletonClass<SallyModelManager>.Instance.SaveFleet();
						SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("Expedition", null, null, false, TransitionType.Loading);

					});
				}
				else
				{
					SingletonClass<SallyModelManager>.Instance.SaveFleet();
					SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("SallyFormation", null, null, false, TransitionType.Loading);
				}
			});

			this.formationIcon.EnableButton(true);
		}

		/// <summary>
		/// Clears the field after destroying the icon so a later CreateFormationIcon starts from
		/// nothing.
		/// </summary>
		private void RemoveFormationIcon()
		{
			if (this.formationIcon != null)
			{
				Destroy(this.formationIcon.gameObject);
				this.formationIcon = null;
			}
		}

		private void CreateSkill()
		{
			// The ?? keeps an existing board, so repeated calls create each board at most once.
			this.flagShipSkill = this.flagShipSkill ?? Instantiate(this.skillBoardPrefab, this.view.SkillBase, false);
			this.friendShipSkill = this.friendShipSkill ?? Instantiate(this.skillBoardPrefab, this.view.SkillBase, false);
		}

		private void RemoveSkillIcon()
		{
			if(this.flagShipSkill != null)
			{
				Destroy(this.flagShipSkill.gameObject);
				this.flagShipSkill = null;
			}

			if(this.friendShipSkill != null)
			{
				Destroy(this.friendShipSkill.gameObject);
				this.friendShipSkill = null;
			}
		}

        public void SetView(bool isSingleFleet)
        {
            // One fleet hides both arrows and disables the swipe area, the flag SwipeStart and
            // SwipeEnd check.
            this.Swipe.RightButton.gameObject.SetActive(!isSingleFleet);
            this.Swipe.LeftButton.gameObject.SetActive(!isSingleFleet);
            this.Swipe.SwipeArea.enabled = !isSingleFleet;
        }

        // 艦隊編成画面にあるアイテムショップ表示処理
        private void ShowItemShopPopup()
		{
			// Opens the base item shop. When the shop closes, the food display is refreshed from
			// ItemManager's count of the player's food item rather than the PlayerInfoModel
			// quantity.
			int baseShopId = SingletonClass<GameModel>.Instance.MasterModel.BaseShopId;
			ShopPopupManager.ShowItemListPopup(baseShopId, () => 
			{
				// ショップ購入で食糧がなんらかの理由(返金)で購入により減少しているかもしれないので
				int type = SingletonClass<SallyModelManager>.Instance.PlayerInfoModel.Food.Type;
				int id = SingletonClass<SallyModelManager>.Instance.PlayerInfoModel.Food.Id;
				this.view.SetFood(SingletonClass<SallyModelManager>.Instance.TotalNeedFood,
					SingletonClass<ItemManager>.Instance.GetItemModel(type, id).Quantity);
			}, null);
		}

		/// <summary>
		/// Runs onOk only when the fleet state is None and food suffices; every other path shows a
		/// popup and does not sortie, so the player taps again after buying food or fixing the
		/// fleet. Any state other than None, IsCostOver or NoShip is handled as a fleet on
		/// expedition.
		/// </summary>
		public void CheckCondition(Action onOk)
		{
			if (SingletonClass<SallyModelManager>.Instance.FleetState == SallyState.None)
			{
				var status = SingletonClass<SallyModelManager>.Instance.PlayerInfoModel;

				var needFood = SingletonClass<SallyModelManager>.Instance.TotalNeedFood;
				var haveFood = status.Food.Quantity;
				if (needFood <= haveFood)
				{
					onOk();
				}
				else
				{
					// Shortfall inserted in red into the purchase prompt; example: need 120 and
					// have 100 gives 20.
					var capacity = needFood - haveFood;

					// YES NO popupの表示
					var title = TextManager.Get(Sally.PurchaseFood);
					var value = string.Format("<color=red>{0}</color>", capacity);
					var message = string.Format(TextManager.Get(Sally.PurchaseFoodDescription), value);

					SimpleYesNoPopupPresenter.Create(simpleYesNoPopupPrefab, title, message, () =>
					{
						// 食料の購入
						this.ShowItemShopPopup();
					});
				}
			}
			else if (SingletonClass<SallyModelManager>.Instance.FleetState == SallyState.IsCostOver)
			{
				// 設定コスト超過ポップアップの表示
				PopupWindowManager.Error(TextManager.Get(Fleet.CostOver), null);
			}
			else if (SingletonClass<SallyModelManager>.Instance.FleetState == SallyState.NoShip)
			{
				// 艦無し編成ポップアップの表示
				PopupWindowManager.Error(TextManager.Get(Sally.NoShip), null);
			}
			else
			{
				// 探索中編成ポップアップの表示
				string title = TextManager.Get(Sally.FleetInExpedition);
				string text = TextManager.Get(Sally.ExpeditionDescription);
				SimpleYesNoPopupPresenter.Create(expeditionConfirmPrefab, title, text, () =>
				{
					SingletonClass<SallyModelManager>.Instance.SaveFleet();
					SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("Expedition", null, null, false, TransitionType.Loading);
				});
			}
		}
	}
}
