/*
 * One row of the area's stage list. Initialize fills in the label from the area and stage, picks
 * the difficulty image, sets the cleared look from the stage state, marks boss stages, and shows
 * the quota stars. Focus calls are forwarded to the view, and SetObserver turns a tap into the
 * stage Id for the presenter.
 */
namespace Marine.Menu.Stage.Area
{
    using System;
    using Marine.Menu.Sally;
    using Marine.Menu.Stage.Sea;
    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// エリアのステージボタン
    /// </summary>
    public class AreaStageButton : ScrollItemBase
    {
        /// <summary>
        /// AreaMakerButtonView
        /// </summary>
        [SerializeField]
        private AreaStageButtonView view;

        /// <summary>
        /// ButtonActiveState
        /// </summary>
        [SerializeField]
        private ButtonActiveState areaButtonActiveState;

        /// <summary>
        /// ランク表示用
        /// </summary>
        [SerializeField]
        private RankStar rankStar;

        /// <summary>
        /// ボタンのRect
        /// </summary>
        [SerializeField]
        private RectTransform rect;

        /// <summary>
        /// AreaStageModel
        /// </summary>
        private AreaStageModel areaStageModel = null;

        /// <summary>
        /// Rect
        /// </summary>
        public RectTransform Rect => this.rect;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="areaId">エリアId</param>
        /// <param name="difficulty">海域の難易度</param>
        /// <param name="areaStageModel">エリアモデル</param>
        public void Initialize(int areaId, AreaDifficulty difficulty, AreaStageModel areaStageModel)
        {
            this.areaStageModel = areaStageModel;

            // The transform is reset to unit scale, zero local position and zero rotation before
            // the view is filled in.
            this.transform.localScale = Vector3.one;
            this.transform.localPosition = Vector3.zero;
            this.transform.localEulerAngles = Vector3.zero;

            this.view.SetData(areaId, areaStageModel.Id, areaStageModel.Name);
            // SetButtonImage indexes the sprite array with the difficulty value minus 1, so a
            // difficulty numbered 1 uses the first sprite.
            this.view.SetButtonImage(difficulty);

            // NotCleared shows the active look, while Cleared and Completed each use their own
            // look. Any other state leaves the active state component as it was.
            switch (this.areaStageModel.State)
            {
                case StageState.NotCleared:
                    this.areaButtonActiveState.Active();
                    break;
                case StageState.Cleared:
                    this.areaButtonActiveState.Cleared();
                    break;
                case StageState.Completed:
                    this.areaButtonActiveState.Completed();
                    break;
            }

            // ボス
            if (areaStageModel.IsBoss)
            {
                this.view.SetBoss();
            }

            // 任務達成状況
            this.rankStar.SetRankStar(this.areaStageModel.IsQuotas);
        }

        /// <summary>
        /// 選択のリセット
        /// </summary>
        public override void ResetFocus()
        {
            this.view.SetFocus(false);
        }

        /// <summary>
        /// 選択状態の設定
        /// </summary>
        /// <param name="focus">選択されているかどうか</param>
        public override void SetFocus(bool focus)
        {
            this.view.SetFocus(focus);
        }

        /// <summary>
        /// 通知登録
        /// </summary>
        /// <param name="onClickEvent">クリックイベント時の処理</param>
        public override void SetObserver(Action<int> onClickEvent)
        {
            // Each call adds a new subscription to the button. On a tap, the stage Id is reported
            // first and focus is set afterwards, so when the presenter's handler clears focus on
            // every button, this one still ends up focused.
            Button.OnClickAsObservable().Subscribe(
                x =>
                {
                    onClickEvent(this.areaStageModel.Id);
                    this.view.SetFocus(true);
                });
        }
    }
}
