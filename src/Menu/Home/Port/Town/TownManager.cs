/*
 * Drives the Town menu scene: it clears the home-port model, then asks TownModel to fetch the
 * current town from the server. Once that succeeds it loads the background texture and placement
 * data, sets the header title, and wires the facility and town-switch callbacks. Completion goes
 * to the scene framework only after AssetLoader signals that loading has finished, and at that
 * point the current town id is saved. TownModel is the shared state: its TownId picks which town
 * is loaded, and switching towns from the header rewrites it and reruns the same initialization.
 * Finishing an expansion refreshes the header, the facility view and any newly released revival
 * content.
 */
using System;
using VELBEVEX;
using VELBEVEX.AssetBundle;
using VELBEVEX.Network;
using VELBEVEX.Sound;
using VELBEVEX.Text;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Unity.Linq;
using Object = UnityEngine.Object;

namespace Marine.Menu.Home.Port.Town
{
	public class TownManager : MenuSceneBase
	{
		[SerializeField] private TownView view;
		[SerializeField] private FooterPresenter footer;
		[SerializeField] private FacilityPresenter facilityPresenter;
		[SerializeField] private FacilityPopupPresenter popupPresenter;
		/// <summary>
		/// Used only in OnRenderPhase to render a blurred snapshot of the scene into MenuManager's
		/// shared texture.
		/// </summary>
		[SerializeField] private Camera renderCamera;
		[SerializeField] private RawImage renderBackground;
		[SerializeField] private TownHeaderController townHeaderController;
		[SerializeField] private RectTransform uiHolderTr;
		/// <summary>
		/// Instantiated under uiHolderTr to show the first released revival content.
		/// </summary>
		[SerializeField] private RevivalContentReleasedEffectController revivalContentReleasedEffectPrefab;

		public override string SceneName
		{
            get { return "Town"; }
		}

        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
            // Initialize is kept separate so a town switch from the header can rerun the same load
            // with its own callbacks.
            Initialize(loadCompletedEvent, errorEvent);
        }


        void Initialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            SingletonClass<HomePortModel>.Instance.Release();
            // The rest of the setup runs only inside the success callback, after TownModel has
            // filled TownId-dependent data such as ImageId and FacilityModelList.
            SingletonClass<TownModel>.Instance.LoadTown(
                () =>
                {
                    // AddTo(this) ties the load subscription to this component, so it is disposed
                    // when the GameObject is destroyed.
                    HomePortResourceLoader.LoadTownBgTexture(
                            SingletonClass<TownModel>.Instance.TownId,
                            SingletonClass<TownModel>.Instance.ImageId,
                            asset => { view.BackGround.texture = asset; }
                        )
                        .AddTo(this);

                    // The header title is the country resource name looked up by the current
                    // TownId.
                    string townName = GameManager.Instance.BasicAssets
                      .GetCountryResource(SingletonClass<TownModel>.Instance.TownId).Name;
                    MenuCommon.Instance.Header.ChangeTitle(townName, false);

                    HomePortResourceLoader.LoadTownPlacementDataSet(
                            SingletonClass<TownModel>.Instance.TownId,
                            asset =>
                            {
                                facilityPresenter.OnInitialized(SingletonClass<TownModel>.Instance.TownId,
                                    SingletonClass<TownModel>.Instance.ImageId,
                                    SingletonClass<TownModel>.Instance.FacilityModelList, asset);
                                // The click callbacks are assigned after OnInitialized, so they
                                // are in place only once the placement data has arrived.
                                facilityPresenter.OnClickFacility = OnClickFacility;
                                facilityPresenter.OnClickFacilityCompleteExpansion = CompleteExpansion;
                            }
                        )
                        .AddTo(this);

                    townHeaderController.Setup(SingletonClass<TownModel>.Instance.TotalLevel,
                        SingletonClass<TownModel>.Instance.ReleasedTownList,
                        SingletonClass<TownModel>.Instance.TownId, (townId) =>
                        {
                            // The home-port id leaves for the HomePort scene. Any other id
                            // different from the current one reloads this scene in place. Clicking
                            // the town already shown does nothing. For example, with TownId 3
                            // shown, clicking 5 sets TownId to 5 and reruns Initialize, while
                            // clicking 3 is ignored.
                            if (townId == HomePortModel.TownId)
                            {
                                SingletonClass<TownModel>.Instance.TownId = HomePortModel.TownId;
                                MenuManager.Instance.ChangeScene("HomePort", null, null, false,
                                    TransitionType.Loading);
                            }
                            else if (townId != SingletonClass<TownModel>.Instance.TownId)
                            {
                                SingletonClass<TownModel>.Instance.TownId = townId;
                                // A reload inside the open scene passes a no-op completion, and it
                                // logs out if the load fails.
                                Initialize(() => { }, () => { GameManager.Logout(); });
                            }
                        });

                    // The load is reported as complete only when AssetLoader signals; the town id
                    // is saved just before that.
                    AssetLoader.LoadCompletedAsObservable
                        .Subscribe(_ =>
                        {
                            HomePortTownCommon.SaveCurrentTownId(SingletonClass<TownModel>.Instance.TownId);
                            loadCompletedEvent();
                        });
                },
                (ex) =>
                {
                    // Only ErrorLevel.Others shows a network error popup, and closing it invokes
                    // errorEvent; other error levels get no handling here.
                    if (ex.ErrorLevel == ErrorLevel.Others)
                    {
                        PopupWindowManager.NetworkError(ex.Message,
                            () => { errorEvent(); });
                    }
                });
        }

	    protected override void OnLoadCompleted()
	    {
	        // Called once loading is done, so revival content released by the load is shown right
	        // away.
	        ShowRevivalContentReleasedEffect();
      	}

		public override void OnForeground()
		{
			base.OnForeground();
			// The canvas goes back to the Default sorting layer after the base foreground handling
			// has run.
			view.Canvas.sortingLayerName = "Default";
		}

		public override void OnBackground()
		{
			// The canvas moves to the Background sorting layer before the base background handling
			// runs.
			view.Canvas.sortingLayerName = "Background";
			base.OnBackground();
		}

        /// <summary>
        /// Has no body; the title is set in Initialize through ChangeTitle instead.
        /// </summary>
        protected override void OnChangeHeader()
		{
		}

        protected override void OnTransitionAnimeCompleted()
        {
            // The Town manual popup opens only after the transition animation has finished.
            PopupWindowManager.Manual(ManualType.Town, null);
        }

		void OnClickFacility(FacilityModel model)
        {
	        popupPresenter.OpenInfomationPopup(model);
        }

        void CompleteExpansion(FacilityModel model)
        {
	        // updatedModel is the instance TownModel finds in its list by model.Id. The completion
	        // popup receives ShowRevivalContentReleasedEffect as its callback, so any released
	        // content is shown after the popup.
	        SingletonClass<TownModel>.Instance.FacilityRebuildCompleted(model.Id, updatedModel =>
	        {
		        popupPresenter.OpenExpansionCompletePopup(updatedModel, ShowRevivalContentReleasedEffect);
		        // The header gets the new total level and the freshly rebuilt released-town list
		        // from TownModel.
		        townHeaderController.UpdateHeaderInfo(SingletonClass<TownModel>.Instance.TotalLevel,
			        SingletonClass<TownModel>.Instance.ReleasedTownList);
		        facilityPresenter.RefreshProducition(model);
		        facilityPresenter.CheckBookDisp(model);
	        }, (ex) =>
	        {
		        if (ex.ErrorLevel == ErrorLevel.Others)
		        {
			        // On a network error the popup sends the user back to the previous menu.
			        PopupWindowManager.NetworkError(ex.Message,
				        () => { MenuManager.Instance.BackMenu(); });
		        }
	        });
        }

	    void ShowRevivalContentReleasedEffect()
	    {
	        // Only the first released content entry is shown, and nothing happens when the list is
	        // empty.
	        if (SingletonClass<TownModel>.Instance.RevivalReleasedContentList.Count > 0)
	        {
                var data = SingletonClass<TownModel>.Instance.RevivalReleasedContentList[0];
	            var controller = Object.Instantiate(revivalContentReleasedEffectPrefab, uiHolderTr, false);
                controller.Setup(data, () =>
                {
                });
	        }
	    }

	    protected override void OnEndAnimation(CompletedDelegate completedEvent)
		{
			// Facility smoke is removed before the base end animation runs.
			facilityPresenter.RemoveAllFacilitiesSmoke();
			base.OnEndAnimation(completedEvent);
		}

		public override void OnRenderPhase()
		{
			// Shows MenuManager's shared texture as the background while the camera renders into
			// that same texture.
			renderBackground.gameObject.SetActive(true);
			renderBackground.texture = MenuManager.Instance.UniqueTexture;

			renderCamera.targetTexture = MenuManager.Instance.UniqueTexture;
			var blur = renderCamera.gameObject.GetComponent<BlurOptimized>();
			// The blur is enabled before the single manual Render call, so the captured image is
			// blurred.
			blur.enabled = true;
			renderCamera.Render();

			MenuManager.Instance.SetRenderTexture(MenuManager.Instance.UniqueTexture);
			// The target is detached before the camera is deactivated, so the camera no longer
			// draws into the shared texture.
			renderCamera.targetTexture = null;

			renderCamera.gameObject.SetActive(false);
		}
	}
}
