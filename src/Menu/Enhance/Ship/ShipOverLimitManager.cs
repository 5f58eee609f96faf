/*
 * Scene entry for the ship over-limit screen. OnAwake hands EnhanceModel's over-limit model to the
 * presenter. OnInitialize uses the previous menu to decide whether to clear the material selection
 * and whether to reload over-limit info before the presenter initialises.
 */
using UnityEngine;

namespace Marine.Menu.Enhance.Ship
{
    public class ShipOverLimitManager : MenuSceneBase
    {
        [SerializeField]
        private ShipOverLimit presenter;

        public override string SceneName{get{ return "EnhanceShipOverLimit";}}

        protected override void OnAwake(CompletedDelegate loadCompletedEvent,SceneLoadErrorDelegate errorEvent)
        {
            var model = SingletonClass<EnhanceModel>.Instance.ShipOverLimitModel;

            this.presenter.OnAwake(model);

            loadCompletedEvent();
        }

        protected override void OnInitialize(CompletedDelegate loadCompletedEvent,SceneLoadErrorDelegate errorEvent)
        {
            // Materials are cleared on a fresh entry or on return from AnimeShipOverlimit, the
            // animation name ShipOverLimit gives the base class.
            if (MenuManager.PreviousMenu == null || MenuManager.PreviousMenu.SceneName == "AnimeShipOverlimit")
            {
                SingletonClass<EnhanceModel>.Instance.MaterialList.Clear();
            }

            // Info is fetched only on a fresh entry or when arriving from the ship select scene,
            // and completion then waits for LoadInfo. From any other scene the presenter uses the
            // model's current data.
            if (MenuManager.PreviousMenu == null || MenuManager.PreviousMenu.SceneName == "EnhanceShipSelect")
            {
                var model = SingletonClass<EnhanceModel>.Instance.ShipOverLimitModel;
                model.LoadInfo(() =>
                {
                    this.presenter.OnInitialize();
                    loadCompletedEvent();
                }, () =>
                {
                    errorEvent();
                });
            }
            else
            {
                this.presenter.OnInitialize();
                loadCompletedEvent();
            }
        }

        protected override void OnChangeHeader()
        {
            var common = SingletonMonoBehaviour<MenuCommon>.Instance;
            common.Header.ChangeTitle(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.HeaderTitle.EnhanceOverlimit),false);
        }
    }
}
