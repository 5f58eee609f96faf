/*
 * Builds the evolution confirm popup. The view shows the model's values, and copies of each
 * material icon go into the material list. OK calls onOK, and close calls the optional onCancel.
 */
using System;
using UnityEngine;
using UniRx;

namespace Marine.Menu.Enhance.Popup
{
    public class EvolutionConfirmPresenter : PopupPresenterBase
    {
        [SerializeField] private EvolutionConfirmView view;

        public void Init(EnhanceEvolutionModelBase model, MaterialIconPresenter[] materials, Action onOK, Action onCancel = null)
        {
            view.Init(model);

            // Instantiate clones each icon, so the passed presenters stay where they are.
            for (var i = 0; i < materials.Length; i++)
                Instantiate(materials[i], view.MaterialList.transform, false);

            view.OkButton.OnClickAsObservableWithTime().Subscribe(_ => onOK());
            view.CloseButton.OnClickAsObservableWithTime().Subscribe(_ => { if (onCancel != null) onCancel(); });
        }

    }
}
