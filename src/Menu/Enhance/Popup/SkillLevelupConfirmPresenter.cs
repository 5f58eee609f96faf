/*
 * Builds the skill level-up confirm popup. The view shows the model's levels and worker cost, and
 * copies of each material icon go into the material list. OK calls onOK, and close calls the
 * optional onCancel.
 */
using System;
using UnityEngine;
using UniRx;

namespace Marine.Menu.Enhance.Popup
{
    public class SkillLevelupConfirmPresenter : PopupPresenterBase
    {
        [SerializeField] private SkillLevelupConfirmView view;

        public void Init(EnhanceSkillLevelupModel model, MaterialIconPresenter[] materials, Action onOK, Action onCancel = null)
        {
            view.Init(model);

            for (var i = 0; i < materials.Length; i++)
                Instantiate(materials[i], view.MaterialList.transform, false);

            view.OkButton.OnClickAsObservableWithTime().Subscribe(_ => onOK());
            view.CloseButton.OnClickAsObservableWithTime().Subscribe(_ => { if (onCancel != null) onCancel(); });
        }

    }
}
