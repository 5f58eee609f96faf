/*
 * Selection window listing one button per distinct MeshId from the excel's first sheet. Clicking a
 * button selects it, and a second click within 0.23 s confirms; OK also confirms, and Cancel only
 * hides the window. Open stores a validator and a callback for the current caller, greys out the
 * buttons the validator rejects, and resets the selection display. Confirm hides the window and
 * passes the selected button's text to the stored callback. The search field hides any button
 * whose text lacks the typed string.
 */
using Marine.AssetBundle.Excel;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.ShipModelViewer
{
	/// <summary>
	/// モデル指定の窓のPresenter.
	/// </summary>
	public class DataSelectWindowPresenter : MonoBehaviour
	{
		/// <summary>
		/// Maximum seconds between two clicks for them to count as a double click.
		/// </summary>
		const float DoubleClickTime = 0.23f;
		[SerializeField]
		private DataSelectWindowView view;
		/// <summary>
		/// 各艦モデルのボタン.
		/// </summary>
		private List<DataSelectShipButton> shipButtons = new List<DataSelectShipButton>();
		/// <summary>
		/// 選択を確定できるか調べるメソッド.
		/// </summary>
		private Func<string, bool> validateFunction;

		/// <summary>
		/// ウィンドウを閉じる時のコールバック.
		/// </summary>
		private Action<string> onCloseAction;

		/// <summary>
		/// Last clicked button. Open does not reset it, so Confirm passes whatever was selected
		/// earlier.
		/// </summary>
		private DataSelectShipButton selectionButton;

		public void Initialize(ShipImageIdExcel excel)
		{
			// ここでIdExcel内のMeshIdを取り出して、各モデルボタンを生成する.
			var meshAssetNames = excel.sheets[0].list.Select(item => item.MeshId).Distinct();

			view.OKButton.OnClickAsObservable().Subscribe(_ => Confirm());
			view.CancelButton.OnClickAsObservable().Subscribe(_ => Quit());			

			// This value is shared by every button's closure, so a quick click on one button
			// followed by a click on another also confirms.
			float lastClickTime = 0f;
			foreach (var meshAssetName in meshAssetNames)
			{
				var newButton = Instantiate(view.OriginalButton, view.OriginalButton.transform.parent);
				newButton.Initialize(meshAssetName);
				newButton.Button.OnClickAsObservable()
					.Subscribe(_ =>
				{
					view.SelectionText.text = newButton.Text;
					SetOKButtonActive(true);
					
					selectionButton = newButton;

					// For example, clicks at 1.00 s and 1.20 s differ by 0.20, which is under
					// 0.23, so the second click confirms.
					if (Time.time - lastClickTime < DoubleClickTime)
					{
						Confirm();
					}

					lastClickTime = Time.time;
				});

				shipButtons.Add(newButton);
			}

			// テンプレートに使ったのは非表示にしておく.
			view.OriginalButton.gameObject.SetActive(false);

			// 検索機能を追加
			view.SearchUI.InputField.OnValueChangedAsObservable()
				.Subscribe(text =>
				{
					foreach (var btn in shipButtons)
					{
						// Contains is an ordinal, case-sensitive match, and empty text shows all
						// buttons. The filter does not consider the validator's result.
						if (string.IsNullOrEmpty(text) || btn.Text.Contains(text))
						{
							btn.gameObject.SetActive(true);
						}
						else
						{
							btn.gameObject.SetActive(false);
						}
					}
				});

			// Hides the window at the end of setup. No callback runs, because onCloseAction has
			// not been set yet.
			Confirm();
		}

		private void RebuildButton()
		{
			foreach (var btn in shipButtons)
			{
				// 有効かどうか調べる.
				var isValid = validateFunction(btn.Text);
				if (isValid)
				{
					btn.SetButtonActive(true);
				}
				else
				{
					btn.SetButtonActive(false);
				}
			}
		}

		/// <summary>
		/// ウィンドウを開く.
		/// </summary>
		public void Open(Func<string, bool> validateFunction, Action<string> onSelectAction)
		{
			onCloseAction = onSelectAction;

			this.validateFunction = validateFunction;

			// ゲームオブジェクトをアクティブにして窓を開く.
			gameObject.SetActive(true);

			view.SelectionText.text = DataSelectWindowView.DefaultSelectionText;
			SetOKButtonActive(false);

			RebuildButton();
		}

		private void SetOKButtonActive(bool active)
		{
			view.OKButton.interactable = active;
			view.OKButtonGrayoutImage.gameObject.SetActive(!active);
		}

		private void Confirm()
		{
			gameObject.SetActive(false);
			if (onCloseAction != null)
			{
				onCloseAction(selectionButton.Text);
			}
		}

		private void Quit()
		{
			gameObject.SetActive(false);
		}
	}
}
