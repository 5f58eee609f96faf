/*
 * Fills one PvP opponent entry in a scrolling list from a PvPSimpleEnemyModel, writing texts and
 * icons through its PvPEnemyTopButtonView. It keeps the opponent's Id for the click handler. The
 * parameterless SetData writes fixed literal values without a model.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

namespace Marine.Menu.PvP
{
    public class PvPEnemyTopButton : ScrollItemBase
    {
        [SerializeField]
        protected PvPEnemyTopButtonView view = null;
        [SerializeField]
        private CanvasGroup canvasGroup = null;

        public int Id
        {
            private set;
            get;
        }

        public virtual void SetData(PvPModel.PvPSimpleEnemyModel model)
        {
            // Init runs before any field is written. The icon arrives later through the LoadIcon
            // callback, so the sprite can appear after the texts.
            Init();
            Id = model.EnemyId;
            model.LoadIcon(this.gameObject, sp =>
            {
                IconUtility.FadeInIcon(view.AcctounIcon);
                view.AcctounIcon.sprite = sp;
            });
            view.AccountName.text = model.Name;
            view.SetTotalCapability(model.Capability);
            view.SetRank(model.Ranking);
            view.SetPoint(model.GetRankingPoint);
            view.SetGradeIcon(SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.GetGrade(model.Grade).Icon);
        }

        public virtual void SetData()
        {
            Init();
            Id = 1;
            view.AccountName.text = "アカウント名";
            view.SetTotalCapability(100);
            view.SetRank(1);
        }

        public void SetButtonMode(bool isOpen)
        {
            view.SetButtonMode(isOpen);
        }

        public void ReloadAnime(float secound)
        {
            canvasGroup.alpha = 0;
            // Alpha drops to 0 at once and returns to 1 after secound plus 0.15 seconds, e.g. 0.3
            // gives 0.45 seconds.
            this.DelayTime(secound + .15f).Subscribe(_ =>
            {
                canvasGroup.alpha = 1;
            });
        }
    }
}
