/*
 * Opens the skill list popup with the back button disabled. It picks one of two fixed titles from
 * isCrew and passes it with the models to the view; the close button runs onClose.
 */
using System;
using UniRx;
using UnityEngine.UI;


namespace Marine.Menu.Popup
{
    public class DetailSkillListPopupPresenter : PopupPresenterBase
    {
        [UnityEngine.SerializeField]
        private DetailSkillListPopupView view = default;

        public void Init(SkillModel[] models, bool isCrew, Action onClose)
        {
            SetBackButtonDisable(true);
            string title = "所持機能一覧";
            if (isCrew)
                title = "所持技能一覧";
            else
                title = "所持機能一覧";
            view.Init(models, title, isCrew);
            view.CloseButton.OnClickAsObservableWithTime().Subscribe(_ => { onClose.Invoke(); });
        }
    }
}
