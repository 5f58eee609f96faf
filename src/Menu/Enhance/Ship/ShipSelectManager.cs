/*
 * Scene entry for the ship select screen shared by several enhance modes. It forwards awake and
 * initialise to the presenter, and picks the header title and the manual popup from EnhanceModel's
 * current EnhanceType.
 */
using UnityEngine;

namespace Marine.Menu.Enhance.Ship
{

    /// <summary>インスタンスの強化画面のUseCaseにあたる処理</summary>
    public class ShipSelectManager : MenuSceneBase
    {
        #region SerializeField
        [SerializeField]
        private ShipSelectPresenter shipSelectPresenter;
        #endregion

        #region プロパティ
        public override string SceneName{get{ return "EnhanceShipSelect";}}
        #endregion

        #region メソッド
        /// <summary>シーンをロードするするであろうコルーチン時に呼ばれる処理</summary>
        protected override void OnAwake(CompletedDelegate loadCompletedEvent,SceneLoadErrorDelegate errorEvent)
        {
            // 特定の画面に沿って処理する
            this.shipSelectPresenter.OnAwake();

            // Completedを呼び、コルーチン終了
            loadCompletedEvent();
        }
        
        /// <summary>シーンをロードし終わった際に呼ばれる処理</summary>
        protected override void OnInitialize(CompletedDelegate loadCompletedEvent,SceneLoadErrorDelegate errorEvent)
        {
            // The presenter receives both callbacks, so the end of loading, successful or failed,
            // is signalled there.
            this.shipSelectPresenter.OnInitialize(loadCompletedEvent,errorEvent);
        }

        /// <summary>ヘッダーのタイトルを変更時に呼ばれる処理</summary>
        protected override void OnChangeHeader()
        {
            // System.Enum can hold text keys from both the Enhance and HeaderTitle groups. Only
            // evolution, over-limit and skill have their own case. Any other type, ShipLevelUp
            // included, keeps the Enhance.SkillEnhance default.
            System.Enum title = VELBEVEX.Text.Enhance.SkillEnhance;
            switch( SingletonClass<EnhanceModel>.Instance.EnhanceType)
            {
                case EnhanceType.ShipEvolution:
                    title = VELBEVEX.Text.HeaderTitle.EnhanceEvolution;
                    break;
                case EnhanceType.ShipOverLimit:
                    title = VELBEVEX.Text.HeaderTitle.EnhanceOverlimit;
                    break;
                case EnhanceType.ShipSkill:
                    title = VELBEVEX.Text.HeaderTitle.EnhanceSkill;
                    break;
            }
            SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(VELBEVEX.Text.TextManager.Get(title), false);
        }

        /// <summary>転換アニメーション終了後、呼ばれる処理</summary>
        protected override void OnTransitionAnimeCompleted()
        {
            // Only these three types open a manual popup after the transition; any other type
            // shows none.
            switch(SingletonClass<EnhanceModel>.Instance.EnhanceType)
            {
                case EnhanceType.ShipEvolution:
                    PopupWindowManager.Manual(ManualType.Evolution);
                    break;
                case EnhanceType.ShipOverLimit:
                    PopupWindowManager.Manual(ManualType.Overlimit);
                    break;
                case EnhanceType.ShipSkill:
                    PopupWindowManager.Manual(ManualType.Skill);
                    break;
            }
        }
        #endregion
    }
}
