/*
 * Shows result popups over a dimmed canvas: each Open activates the canvas on the popup camera,
 * fades a black filter to half opacity, and when the animator's end observable fires fades it back
 * and opens a popup through PopupWindowManager. The popup's close callback closes the window, and
 * the window's close callback hides the canvas and destroys the popup.
 */
using System.Collections.Generic;
using DG.Tweening;
using Marine.Menu.Home.Port.Expedition;
using Marine.Menu.Home.Port.Expedition.Reward;
using Marine.Menu.Sally.Consecutive;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu {
    public class CommonReportPresenter : MonoBehaviour {
        [SerializeField] private Canvas canvas;
		[SerializeField] private Image blackFilterImage = null;
		[SerializeField] private Animator anime;
		[SerializeField] private CommonReportPopup popupPrefab;
		[SerializeField] private CommonReportPopup singlePopupPrefab;

		void Start()
		{
			// The canvas starts hidden until an Open call.
			canvas.gameObject.SetActive(false);
		}

		public void Open(ExpeditionSeaModel area, ExpeditionResultModel[] modelList)
		{
			canvas.gameObject.SetActive(true);
            canvas.worldCamera = PopupWindowManager.PopupCamera;
			
			blackFilterImage.DOFade(0.5f, 0.5f);
			anime.EndAsObservable().Subscribe(_ => {
				blackFilterImage.DOFade(0, 0.5f);
				// More than one result uses the list popup; otherwise the single popup shows
				// modelList[0], so an empty array throws here.
				if(modelList.Length > 1) {
					var popup = GameObject.Instantiate(popupPrefab);
					var window = PopupWindowManager.Open(popup, () => {
						canvas.gameObject.SetActive(false);
						GameObject.Destroy(popup.gameObject);
					});

					popup.Init(area.Name, modelList, () => {
						window.Close();
					});
				}else{
					var popup = GameObject.Instantiate(singlePopupPrefab);
					var window = PopupWindowManager.Open(popup, () => {
						canvas.gameObject.SetActive(false);
						GameObject.Destroy(popup.gameObject);
					});

					popup.Init(area.Name, modelList[0], () => {
						window.Close();
					});
				}
			});
		}

		/// <summary>
		/// Consecutive results always use the list popup, whatever their count.
		/// </summary>
		public void Open(string areaName, List<ConsecutiveResultModel> modelList)
		{
			canvas.gameObject.SetActive(true);
            canvas.worldCamera = PopupWindowManager.PopupCamera;
			
			blackFilterImage.DOFade(0.5f, 0.5f);
			anime.EndAsObservable().Subscribe(_ => {
				blackFilterImage.DOFade(0, 0.5f);
				var popup = GameObject.Instantiate(popupPrefab);
				var window = PopupWindowManager.Open(popup, () => {
					canvas.gameObject.SetActive(false);
					GameObject.Destroy(popup.gameObject);
				});

				popup.Init(areaName, modelList, () => {
					window.Close();
				});
			});	
		}
    }

}
