/*
 * Builds the material confirmation popup. Setup instantiates a material board under the holder,
 * fills it with the required items, writes the confirmation message, and binds OK to onCompleted
 * and cancel to onError through the one-second click helper. ExpansionPopupPresenter passes a
 * close-window action as onError. UpdateMaterial refills the same board, so Setup must have run
 * first.
 */
namespace Marine.Menu.Home.Port.Expansion.Popup
{
    using System;
    using System.Collections.Generic;

    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Confirm Consume material popup presenter.
    /// </summary>
    public class ConfirmConsumeMaterialPopupPresenter : PopupPresenterBase
    {
        [SerializeField]
        private ConfirmConsumeMaterialPopupView view;
        [SerializeField]
        private RequiredMaterialController requiredMaterialPrefab;
		[SerializeField]
		private RectTransform materialBoardHolderTr;
		[SerializeField]
		private MaterialBoard materialBoardPrefab; 

		/// <summary>
		/// Holds the board that Setup created last; each Setup call adds a new instance under the
		/// holder.
		/// </summary>
		private MaterialBoard materialBoard;

        /// <summary>
        /// Setup the Confirm Consume Material Popup.
        /// </summary>
        /// <param name="requiredMateterialList">Required material list.</param>
        /// <param name="facilityName">Facility name.</param>
        /// <param name="onCompleted">On completed.</param>
        /// <param name="onError">On error.</param>
        public void Setup(
            List<ItemModel> requiredMateterialList, 
            string facilityName,
            Action onCompleted,
            Action onError
        )
        {
            // 素材一覧の入手.

			this.materialBoard = GameObject.Instantiate (this.materialBoardPrefab, this.materialBoardHolderTr, false);
			this.materialBoard.Setup (requiredMateterialList);

            // ダイアログメッセージの作成.
            this.view.SetMessage(facilityName);

            // 確定ボタン押下イベント.
            this.view.OkButton.OnClickAsObservableWithTime(1f).Subscribe(_ => onCompleted ());

            // キャンセルボタン押下イベント.
            this.view.CancelButton.OnClickAsObservableWithTime(1f).Subscribe(_ => onError ());
        }



		/// <summary>
		/// Reuses the existing board instead of creating another one, so the message and the button
		/// bindings stay as Setup left them.
		/// </summary>
		public void UpdateMaterial(List<ItemModel> requiredMateterialList){
			this.materialBoard.Setup (requiredMateterialList);
		}
    }
}
