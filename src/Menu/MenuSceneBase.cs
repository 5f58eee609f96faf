/*
 * Base class for menu scenes. Each scene registers itself with MenuManager on Awake and
 * unregisters on destroy. OnSceneLoadCompleted points the scene's UI canvases at a shared camera,
 * then runs the OnAwake and OnInitialize hooks, each continuing through its callback. It then
 * activates the scene or sends it to the background, plays the start animation, and finishes with
 * the transition fade-out and any tutorial. Unload plays the end animation, then either unloads
 * the scene asset or only deactivates it. commonBoard and cameraSize are captured at load and
 * reused by the later calls.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using UniRx.Triggers;
using VELBEVEX.AssetBundle;
using static VELBEVEX.Network.Home;
using Unity.Linq;
using Marine.Bgm;

namespace Marine.Menu{
	public abstract class MenuSceneBase : MonoBehaviour{

		/// <summary>
		/// Tween duration in seconds, used by both the fade-in and the fade-out branches.
		/// </summary>
		private const float FadeTime = 0.3f;

		[SerializeField]
		private CommonElement commonElement;
		/// <summary>
		/// Looked up only when the board type is not None; otherwise it stays null, and the null
		/// checks then skip the alpha hiding and restoring.
		/// </summary>
		private CommonBoard commonBoard = null;

		public abstract string SceneName{ get; }
		public CommonElement Element{ get{return commonElement;} }
		public bool IsDeactiveScene { get; private set; }

		/// <summary>
		/// Holds 375 until the scene's own UI camera supplies its orthographic size; it is applied
		/// to the shared camera whenever this scene becomes the parent.
		/// </summary>
		private float cameraSize = 375F;

		#region Base
		
		protected virtual void Awake(){
			SingletonMonoBehaviour<MenuManager>.Instance.AddLoadedScene(this);
		}

		/// <summary>
		/// The default hooks call their callback at once. An override must call loadCompletedEvent
		/// itself, or the load chain stops here.
		/// </summary>
		protected virtual void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent){
			loadCompletedEvent();
		}

		protected virtual void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent){
			loadCompletedEvent();
		}

		protected virtual void OnChangeHeader(){}

		protected virtual void OnLoadCompleted(){}

		protected virtual void OnStart(){}

		/// <summary>
		/// The base versions swap sorting layers and toggle raycasters through SetPriority.
		/// </summary>
		public virtual void OnForeground(){
			SetPriority(true);
		}

		public virtual void OnBackground(){
			SetPriority(false);
		}

		public virtual void OnRenderPhase(){}
		
		protected virtual void OnTransitionAnimeCompleted() {}

		protected virtual void OnRelease(){}

		protected virtual void OnProcessTutorial() {}

		/// <summary>
		/// With no board type or no animator, the content just fades in. If the previous menu used
		/// the same board type, the board holds StayOpen and only the content fades. Otherwise
		/// completion comes from the board's Open animation callback.
		/// </summary>
		protected virtual void OnStartAnimation(CompletedDelegate completedEvent) {
			if( CommonBoardType.None == commonElement.commonBoardType || null==commonElement.windowAnime ) {
				FadeAnimation( 0F, 1F, FadeTime, completedEvent );
			}
			else {
				if(null != MenuManager.PreviousMenu){
					if(MenuManager.PreviousMenu.Element.commonBoardType == commonElement.commonBoardType){
						commonElement.windowAnime.Play(BoardAnimeType.StayOpen.ToString());
						FadeAnimation( 0F, 1F, FadeTime, completedEvent );
						return;
					}
				}
				commonBoard.PlayAnimation( BoardAnimeType.Open, commonElement.bgTexture, completedEvent );
				commonElement.windowAnime.Play(BoardAnimeType.Open.ToString());
			}
		}

		protected virtual void OnEndAnimation(CompletedDelegate completedEvent){
			if( CommonBoardType.None == commonElement.commonBoardType || null==commonElement.windowAnime ) {
				FadeAnimation( 1F, 0F, FadeTime, completedEvent );
			}
			else if(commonElement.commonBoardType == SingletonMonoBehaviour<MenuManager>.Instance.NextMenu.commonElement.commonBoardType){
				FadeAnimation( 1F, 0F, FadeTime, completedEvent );
			}
			else {
				commonBoard.PlayAnimation( BoardAnimeType.Close, commonElement.bgTexture, completedEvent );
				commonElement.windowAnime.Play(BoardAnimeType.Close.ToString());
			}
		}

		#endregion

		public void OnSceneLoadCompleted(Camera cameraUI, bool isParent, CompletedDelegate completedEvent, SceneLoadErrorDelegate errorEvent){
			// Retargets only canvases that render through an orthographic camera on the "UI"
			// layer.
			var cameras = this.gameObject.Descendants().OfComponent<Canvas>().Where(l => l.worldCamera != null && l.worldCamera.orthographic && l.gameObject.layer == LayerMask.NameToLayer("UI")).ToArray();
			foreach(var cam in cameras) {
				cam.worldCamera = cameraUI;
			}
			// Keeps the size of the scene's own camera, then destroys that camera so only the
			// shared cameraUI remains.
			if(null != commonElement.cameraUI) {
				cameraSize = commonElement.cameraUI.orthographicSize;
				Destroy(commonElement.cameraUI.gameObject);
			}

			if( CommonBoardType.None != commonElement.commonBoardType ) {
				commonBoard = SingletonMonoBehaviour<MenuCommon>.Instance.GetBoard( commonElement.commonBoardType );
				// Canvas groups stay invisible until initialization completes; they are restored
				// to full alpha after OnInitialize.
				SetCanvasAlpha( 0F );
			}

			if(isParent) {
				cameraUI.orthographicSize = cameraSize;
				// Starts inactive; OnActive switches the scene back on once initialization is
				// done.
				this.gameObject.SetActive(false);
			}

			// These flags make the chain run once. If a hook calls its callback twice, the second
			// call returns at once.
			bool isAwaken = false;
			bool isInitialized = false;

			OnAwake(
				() => {
					if( isAwaken ) { return; }
					isAwaken = true;

					OnInitialize(
						() => {
							if(isInitialized) { return; }
							isInitialized = true;

							if(isParent) {
								if(null != SingletonMonoBehaviour<MenuCommon>.Instance) {
									OnChangeHeader();
								}

								OnActive();

								// Runs after OnActive, so only this scene stays active.
								SingletonMonoBehaviour<MenuManager>.Instance.DeactiveOthers(SceneName);
							}
							else {
								OnBackground();
							}

							if(null != commonBoard) {
								SetCanvasAlpha( 1F );
							}

							if(commonElement.bgmType != BgmManager.BgmType.NoneChange) {
								SingletonClass<BgmManager>.Instance.PlayBgm( commonElement.bgmType );
							}

							// When the start animation completes, the order is: OnLoadCompleted,
							// OnStart, the caller's completedEvent, then one frame later the
							// transition fade-out, then the tutorial hook if the tutorial has not
							// ended.
							OnStartAnimation(() => {
								OnLoadCompleted();
								OnStart();	
								completedEvent();

								this.DelayFrame(1).Subscribe(_ => {
									TransitionManager.FadeOut(() => {
										OnTransitionAnimeCompleted();
										if (!GameManager.IsTutorialEnd)
										{
											OnProcessTutorial();
										}
									});
								});
							});
						}, errorEvent
					);
				}, errorEvent
			);
		}

		private void SetCanvasAlpha( float alpha ) {
			var canvasGroup = this.gameObject.Descendants().OfComponent<CanvasGroup>().ToArray();
			foreach( var l in canvasGroup ) {
				l.alpha = alpha;
			}
		}

		/// <summary>
		/// Shows an already loaded scene again. It skips OnAwake, the camera rewiring and the board
		/// lookup, and it calls no OnLoadCompleted. It reuses the saved cameraSize. A non-parent
		/// call just completes.
		/// </summary>
		public void OnInitialize(Camera cameraUI, bool isParent, CompletedDelegate completedEvent, SceneLoadErrorDelegate errorEvent){
			if(isParent){
				if(null != commonBoard) {
					SetCanvasAlpha( 0F );
				}

				cameraUI.orthographicSize = cameraSize;
				this.gameObject.SetActive(false);

				bool isInitialized = false;
				OnInitialize(
					() => {
						if( isInitialized ) { return; }
						isInitialized = true;

						if(null != SingletonMonoBehaviour<MenuCommon>.Instance) {
							OnChangeHeader();
						}

						OnActive();

						SingletonMonoBehaviour<MenuManager>.Instance.DeactiveOthers(SceneName);

						if(null != commonBoard) {
							SetCanvasAlpha( 1F );
						}

						if(commonElement.bgmType != BgmManager.BgmType.NoneChange) {
							SingletonClass<BgmManager>.Instance.PlayBgm( commonElement.bgmType );
						}

						OnStartAnimation(() => {
							OnStart();
							completedEvent();

							this.DelayFrame(1).Subscribe(_ => {
								TransitionManager.FadeOut(() => {
									OnTransitionAnimeCompleted();
									if (!GameManager.IsTutorialEnd)
									{
										OnProcessTutorial();
									}
								});
							});
						});
					}, errorEvent);
			}
			else{
				completedEvent();
			}
		}
		/// <summary>
		/// Foregrounds the canvases before activating the object, then passes this scene's
		/// commonElement to MenuCommon when that instance exists.
		/// </summary>
		private void OnActive(){
			OnForeground();
			this.gameObject.SetActive(true);
			IsDeactiveScene = false;

			if(SingletonMonoBehaviour<MenuCommon>.Instance != null){
				SingletonMonoBehaviour<MenuCommon>.Instance.SetCommonElement(commonElement);
			}
		}
		public void OnDeactive(){
			OnBackground();
			this.gameObject.SetActive(false);
			IsDeactiveScene = true;
		}
		/// <summary>
		/// Scenes flagged isDontDestroy are only deactivated after the end animation, so they can
		/// be shown again later through OnInitialize.
		/// </summary>
		public void Unload(CompletedDelegate completedEvent = null){
			if(!commonElement.isDontDestroy){
				OnEndAnimation(() => {
					OnRelease();
					// The asset path is built from SceneName; for example, "Home" becomes
					// "Scenes/Home".
					AssetLoader.UnloadScene(string.Format("Scenes/{0}", SceneName), isUnloadScene:true, completedEvent:()=>{
						if(GameManager.IsUnloadUnusedAssets) {
							Resources.UnloadUnusedAssets();
						}
						if(completedEvent!=null){
							completedEvent();
						}
				   	});
				});
			}else{
				OnEndAnimation(() => {
					OnDeactive();
					if(completedEvent!=null){
						completedEvent();
					}
				});
			}
		}
		/// <summary>
		/// Skips the end animation and gives no completion callback.
		/// </summary>
		public void UnloadImmediate(){
			OnRelease();
			AssetLoader.UnloadScene(string.Format("Scenes/{0}", SceneName), isUnloadScene:true, completedEvent:null);
		}
		/// <summary>
		/// Only canvases with an orthographic camera move between the "Default" and "Previous"
		/// sorting layers. Canvases on any other layer keep their layer.
		/// </summary>
		public void SetPriority(bool isActive) {
			var canvasList = this.gameObject.Descendants().OfComponent<Canvas>().ToArray();
			foreach(var l in canvasList) {
				if( l.worldCamera != null && l.worldCamera.orthographic ) {
					if(isActive && l.sortingLayerName == "Previous") {
						l.sortingLayerName = "Default";
					}
					else if(!isActive && l.sortingLayerName == "Default") {
						l.sortingLayerName = "Previous";
					}
				}
			}

			SetRaycaster(isActive);
		}


		public void SetRaycaster(bool isActive) {
			var list = this.gameObject.Descendants().OfComponent<GraphicRaycaster>().ToArray();
			foreach(var l in list) {
				l.enabled = isActive;
			}
		}

		/// <summary>
		/// Fades only CanvasGroups that sit on the same GameObject as a Canvas. The countdown fires
		/// completedEvent once, after the last tween: with 3 groups the count goes 2, 1, 0 and
		/// fires on the third. With no groups it completes at once.
		/// </summary>
		private void FadeAnimation(float startValue, float endValue, float duration, CompletedDelegate completedEvent) {
			var items = this.gameObject.Descendants().OfComponent<Canvas>().Select(l => l.GetComponent<CanvasGroup>()).Where(l => l != null).ToArray();
			int animeCount = items.Length;

			if(0 < animeCount) {
				foreach(var l in items) {
					l.alpha = startValue;
					l.DOFade(endValue, duration)
						.OnComplete(() => {
							if(0 >= --animeCount) { completedEvent(); }
						});
				}
			}else {
				completedEvent();
			}
		}

		protected virtual void OnDestroy(){
			// Unregistering is skipped when there is no MenuManager instance.
			if(null != SingletonMonoBehaviour<MenuManager>.Instance){
				SingletonMonoBehaviour<MenuManager>.Instance.RemoveLoadedScene(SceneName);
			}
		}         
	}
}
