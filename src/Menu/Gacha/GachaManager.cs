/*
 * Scene entry for the gacha menu. OnAwake loads gacha data, then waits frame by frame until
 * AssetLoader stops loading, picks the preselected tab, hands the presenter ChangePage and that
 * tab, and reports completion; a data load failure goes to errorEvent. OnInitialize and ChangePage
 * both look up a tab's GachaDataModel in GachaList and pass it to the presenter; ChangePage also
 * stores the new tab as SelectedTab. OnProcessTutorial either starts the gacha tutorial or calls
 * IgnoreRaycast on the presenter, depending on the current progress step.
 */
using UnityEngine;
using System;
using UniRx;
using UniRx.Triggers;
using VELBEVEX.AssetBundle;


namespace Marine.Menu.Gacha
{
    public class GachaManager : MenuSceneBase
    {
        [SerializeField]
        private GachaPresenter presenter;

        /// <summary>
        /// シーン名
        /// </summary>
        public override string SceneName { get { return "Gacha"; } }

        /// <summary>
        /// ロード処理
        /// </summary>
        /// <param name="loadCompletedEvent"></param>
        protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            SingletonClass<GachaModel>.Instance.LoadData(
                () =>
                {

                    //バンドルロード待ち
                    Observable.EveryUpdate()
                      .SkipWhile(x => AssetLoader.IsLoading == true)  //ロード中はスキップ
                      .Take(1)                            //次にUpdateが回ってきたタイミングで処理
                      .Subscribe(_ => {
                          //ガチャ番号を管理するSingleonClassの
                          //SelectedTabにセットされるインデックスをセットする
                          SingletonClass<GachaModel>.Instance.SelectedTab = SingletonClass<GachaModel>.Instance.GetPreselectedTabIndex();
                          
                          //ロード完了
                          this.presenter.OnAwake(ChangePage,SingletonClass<GachaModel>.Instance.SelectedTab);
                          // Called after presenter.OnAwake, so the presenter already has its page
                          // callback and tab before the scene is told loading finished.
                          loadCompletedEvent();
                      })
                      .AddTo(this);

                },
                () =>
                {
                    errorEvent();
                });
        }

        /// <summary>
        /// 初回初期化
        /// </summary>
        /// <param name="loadCompletedEvent"></param>
        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            // SelectedTab is set in OnAwake's wait, so this relies on that having run, and the
            // index must be within GachaList.
            GachaDataModel model = SingletonClass<GachaModel>.Instance.GachaList[SingletonClass<GachaModel>.Instance.SelectedTab];
            this.presenter.OnInitialize(
                    model,
                    () => { loadCompletedEvent(); });
        }

        /// <summary>
        /// ヘッダーの更新
        /// </summary>
        protected override void OnChangeHeader()
        {
            SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.HeaderTitle.Gacha), false);
        }

        /// <summary>
        /// タブ、4*5ボタンなどタブ切り替え時の処理
        /// ガチャを引いたら内部データを更新して、自身のページ番号を記憶させる
        /// </summary>
        /// <param name="page"></param>
        /// <param name="completedEvent"></param>
        private void ChangePage(int page, Action completedEvent)
        {
            // Stored before initializing, so later reads of SelectedTab match the page being
            // shown.
            SingletonClass<GachaModel>.Instance.SelectedTab = page; //こいつにセットする
            GachaDataModel model = SingletonClass<GachaModel>.Instance.GachaList[page];
            this.presenter.OnInitialize(model, () => { completedEvent(); });
        }

        protected override void OnProcessTutorial()
        {
            switch (SingletonClass<Marine.Tutorial.TutorialModel>.Instance.CurrentProgressType)
            {
                case Marine.Tutorial.ProgressType.Gacha:
                    Marine.Tutorial.TutorialManager.Instance.StartTutorial(SingletonClass<Marine.Tutorial.TutorialModel>.Instance.CurrentProgressType);
                    break;

                case Marine.Tutorial.ProgressType.GachaPlay:
                    // For the play step, the presenter gets IgnoreRaycast(true); every other step
                    // leaves it unchanged.
                    this.presenter.IgnoreRaycast(true);
                    break;

                default:
                    break;
            }
        }

    }
}
