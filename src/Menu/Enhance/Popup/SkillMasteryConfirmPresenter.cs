/*
 * Wires the skill mastery confirm popup. The view is filled from the LearnSkillModel, and OK and
 * close call the given callbacks.
 */
using UnityEngine;
using UniRx;
using System;

namespace Marine.Menu.Enhance.Popup
{
    public class SkillMasteryConfirmPresenter : PopupPresenterBase
    {
        [SerializeField] private SkillMasteryConfirmView view;

        public void Init(LearnSkillModel model, Action onOK, Action onCancel)
        {
            view.Init(model);

            view.OkButton.OnClickAsObservableWithTime().Subscribe(_ => onOK());
            view.CloseButton.OnClickAsObservableWithTime().Subscribe(_ => onCancel());
        }

        public void Init(ItemModel item, int need)
        {
        }
    }
}
