/*
 * Builds the over-limit confirm popup from the model and the material slots. OK and close are tied
 * to the given callbacks.
 */
using UnityEngine;
using System;
using UniRx;

namespace Marine.Menu.Enhance.Popup
{
    public class OverLimitConfirmPresenter : PopupPresenterBase
    {
        [SerializeField] private OverLimitConfirmView view;

        public GameObject MaterialListObject { get { return view.MaterialList; } }

        public void Init(EnhanceOverLimitModelBase model, EnhanceOverLimitMaterial[] materialList, bool isHighRarityMaterial, Action onOK, Action onCancel)
        {
            view.Init(model, isHighRarityMaterial);

            // Slots flagged IsEmpty are skipped, so only filled slots get an icon copy under the
            // material list.
            foreach (var m in materialList)
            {
                if (m.IsEmpty)
                    continue;
                Instantiate(m.Icon, MaterialListObject.transform, false);
            }

            view.OkButton.OnClickAsObservableWithTime().Subscribe(_ => onOK());
            // onCancel is invoked without a null check, so callers must pass one.
            view.CloseButton.OnClickAsObservableWithTime().Subscribe(_ => onCancel());
        }
    }
}
