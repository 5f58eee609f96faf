/*
 * Shows the given result text and skill name in the mastery result popup, and calls onCancel when
 * it is closed.
 */
using System;
using UnityEngine;
using UniRx;

namespace Marine.Menu.Enhance.Popup
{
    public class SkillMasteryResultPresenter : PopupPresenterBase
    {
        [SerializeField] private SkillMasteryResultView view;


        public void Init(string text, string skillName, Action onCancel)
        {
            view.Text.text = text;
            view.SkillName.text = skillName;

            view.CloseButton.OnClickAsObservableWithTime().Subscribe(_ => onCancel());
        }

    }
}
