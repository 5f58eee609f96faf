/*
 * Drives the retry offer after a failed skill mastery. When the model reports too few retry items,
 * OK opens the ingot purchase popup and refills the view after it. Otherwise OK confirms through
 * onOK, and close calls onCancel.
 */
using UnityEngine;
using System;
using UniRx;

namespace Marine.Menu.Enhance.Popup
{
    public class SkillMasteryFailedPopupPresenter : PopupPresenterBase
    {
        [SerializeField] private SkillMasteryFailedPopupView view;


        public void Init(string skill, LearnSkillResultModel model, EnhanceCommonPresenter common, Action onOK, Action onCancel)
        {
            view.Init(model,skill);

            view.OkButton.OnClickAsObservableWithTime().Subscribe(_ => {
                if (model.IsShortRetryItem)
                {
                    // ingotが足りない場合、インゴット購入ポップアップを挟む
                    common.ShowIngotPurchasePopup(model.NeedRetryIngot, () => {
                        // インゴット足りてるのに、足りないって出たらまずいので、再度初期化
                        view.Init(model,skill);
                    });
                }
                else
                {
                    // ingot足りてる場合、そのまま確定だす
                    onOK();
                }
            });
            view.CloseButton.OnClickAsObservableWithTime().Subscribe(_ => onCancel());
        }

    }
}
