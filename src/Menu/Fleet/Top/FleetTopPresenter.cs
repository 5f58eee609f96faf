/*
 * Wires the fleet top menu's buttons to scene changes. SetObserver sets up the recruitment button
 * and four enhancement buttons. Each of these shows a lock overlay and, when locked, opens a
 * confirm popup that offers a route to where it unlocks. OnLoadCompleted wires the plain
 * navigation buttons, and OnInitialize shows the dock buttons' completion icons. Every click
 * handler is a new subscription, so calling a setup method twice makes its buttons fire twice.
 */
using Marine.Menu.Enhance;
using Marine.Menu.Fleet.Top;
using Marine.Menu.Home;
using Marine.Menu.Home.Port;
using Marine.Menu.Stage.World;
using System;
using UniRx;
using UnityEngine;

namespace Marine.Menu.Fleet.Top
{
    public class FleetTopPresenter : MonoBehaviour
    {
        [SerializeField]
        private FleetTopView view;

        public void SetObserver()
        {
            ContentsLockModel contentsLock = GameModel.Instance.PlayerModel.ContentsLock;
            SetJumpButtonToJobCenter();
            // Level up and skill are always open, so their unlock level 0 never appears; over
            // limit and evolution take both their open flag and the level shown in the popup from
            // the contents lock.
            SetJumpButton(view.ShipLevelUp, "EnhanceShipLevelUp", EnhanceType.ShipLevelUp, true, 0);
            SetJumpButton(view.ShipOverLimit, "EnhanceShipSelect", EnhanceType.ShipOverLimit, contentsLock.IsUnlockShipOverlimit, contentsLock.ShipOverlimitLevel);
            SetJumpButton(view.ShipEvolution, "EnhanceShipSelect", EnhanceType.ShipEvolution, contentsLock.IsUnlockShipEvolution, contentsLock.ShipEvolutionLevel);
            SetJumpButton(view.ShipSkill, "EnhanceShipSelect", EnhanceType.ShipSkill, true, 0);
        }

        public void SetJumpButton(FleetTopView.Data data, string name, EnhanceType type, bool enable, int unlockLevel)
        {
            // The enable flag is captured when the handler is built, so a later unlock does not
            // change this button until it is wired again.
            data.lockImage.SetActive(!enable);
            data.button
                .OnClickAsObservableWithTime()
                .Subscribe(x => {
                    if (enable)
                    {
                        // Any earlier ship choice is cleared and the enhance type is set before
                        // the scene changes; over limit and evolution share the EnhanceShipSelect
                        // scene, and this type is the only thing here that tells them apart.
                        EnhanceModel.Instance.ClearBeforeShipSelect();
                        EnhanceModel.Instance.EnhanceType = type;
                        MenuManager.Instance.ChangeScene(name);
                    }
                    else
                    {
                        string title = "確認";
                        // An unlockLevel of 5 puts 5 into the message, and the callback passed to
                        // the popup changes the scene to HomePort.
                        string message = string.Format("技研Lv.{0}で開放されます\n拠点へ移動しますか？", unlockLevel);
                        PopupWindowManager.OpenSelect(title, message, () => { MenuManager.Instance.ChangeScene("HomePort"); });
                    }
                });
        }

        public void SetJumpButtonToJobCenter()
        {
            FleetTopView.Data data = view.Recruit;
            // The lock overlay follows whether the town is released at the time of setup.
            data.lockImage.SetActive(!HomeModel.Instance.IsTownReleased);
            data.button
                .OnClickAsObservableWithTime()
                .Subscribe(x => {
                    if (enabled == HomeModel.Instance.IsTownReleased)
                    {
                        // Town id 1 is set on the shared town model before the scene changes to
                        // employment.
                        TownModel.Instance.TownId = 1;
                        MenuManager.Instance.ChangeScene("TownEmployment");
                    }
                    else
                    {
                        string title = "確認";
                        string message = "メインストーリーを進行させることで\n利用可能になります\n移動しますか？";
                        PopupWindowManager.OpenSelect(title, message, () => {
                            // The destination scene name comes from the LoadStart callback of
                            // WorldModel, not from this class.
                            WorldModel.Instance.LoadStart((sceneName) => { MenuManager.Instance.ChangeScene(sceneName); });
                        });
                    }
                });
        }

        public void OnInitialize()
        {
            var model = GameModel.Instance.CompleteTimeKeeper;
            // With no completion tracker, both dock icons are hidden instead of being read from
            // it.
            if (model != null)
            {
                view.ToShipDockButton.Icon.gameObject.SetActive(model.IsFactoryShipCompleted);
                view.ToPartsDockButton.Icon.gameObject.SetActive(model.IsFactoryPartsCompleted);
            }
            else
            {
                view.ToShipDockButton.Icon.gameObject.SetActive(false);
                view.ToPartsDockButton.Icon.gameObject.SetActive(false);
            }
        }

        public void OnLoadCompleted()
        {
            // 艦隊編集
            this.view.FleetEditButton
                .OnClickAsObservableWithTime()
                .Subscribe(_ =>
                {
                    MenuManager.Instance.ChangeScene("FleetEdit");
                });

            // 艦娘編集
            this.view.ShipEditButton
                .OnClickAsObservableWithTime()
                .Subscribe(_ =>
                {
                    // The current ship is cleared before the ship editor is opened.
                    FleetModelManager.Instance.CurrentShip = null;
                    MenuManager.Instance.ChangeScene("FleetShipEdit");
                });

            //艦娘一覧
            this.view.FleetListButton
                .OnClickAsObservableWithTime()
                .Subscribe(_ =>
                {
                    MenuManager.Instance.ChangeScene("FleetShipList");
                });

            // 乗組員一覧
            this.view.CrewListButton
                .OnClickAsObservableWithTime()
                .Subscribe(_ =>
                {
                    MenuManager.Instance.ChangeScene("FleetCrewList");
                });

            // 装備一覧
            this.view.PartsListButton
                .OnClickAsObservableWithTime()
                .Subscribe(_ =>
                {
                    MenuManager.Instance.ChangeScene("FleetPartsList");
                });

            // 艦船売却
            this.view.FleetSellButton
                .OnClickAsObservableWithTime()
                .Subscribe(_ =>
                {
                    MenuManager.Instance.ChangeScene("FleetShipSell");
                });

            // 乗組員売却
            this.view.CrewSellButton
                .OnClickAsObservableWithTime()
                .Subscribe(_ =>
                {
                    MenuManager.Instance.ChangeScene("FleetCrewSell");
                });

            // 装備売却
            this.view.PartsSellButton
                .OnClickAsObservableWithTime()
                .Subscribe(_ =>
                {
                    MenuManager.Instance.ChangeScene("FleetPartsSell");
                });

            // 船ドックへのボタン
            this.view.ToShipDockButton.Button
                .OnClickAsObservableWithTime()
                .Subscribe(_ =>
                {
                    // The dock buttons only navigate here; their completion icons are set by
                    // OnInitialize.
                    MenuManager.Instance.ChangeScene("FactoryDockShip");
                });

            // 装備ドックへのボタン
            this.view.ToPartsDockButton.Button
                .OnClickAsObservableWithTime()
                .Subscribe(_ => 
                {
                    MenuManager.Instance.ChangeScene("FactoryDockParts");

                });


        }
    }
}
