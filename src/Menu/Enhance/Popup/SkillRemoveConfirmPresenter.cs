/*
 * Sets the skill removal confirm popup's target text. OK calls onOK and close calls onCancel, with
 * neither callback null-checked.
 */
using UnityEngine;
using UniRx;
using System;

namespace Marine.Menu.Enhance.Popup
{
    public class SkillRemoveConfirmPresenter : PopupPresenterBase
    {
        [SerializeField] private SkillRemoveConfirmView view;

        public void Init(string target, Action onOK, Action onCancel)
        {
            view.TargetText.text = target;

            view.OkButton.OnClickAsObservableWithTime().Subscribe(_ => onOK());
            view.CloseButton.OnClickAsObservableWithTime().Subscribe(_ => onCancel());
        }

    }
}
