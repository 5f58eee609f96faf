/*
 * Runs menu navigation. Menu scenes are loaded additively behind a fade, the loaded scene objects
 * are kept in a static list, and a static stack of scene names drives the back action. Start hooks
 * OnInitialize to game initialisation, and OnInitialize loads the common menu scene before opening
 * the first menu. ChangeScene guards the request and passes it to AdditiveScene, which either
 * loads the asset scene or reuses a loaded one; LoadCompleted or LoadError then ends the change.
 * Static fields keep the scene list, back stack, first scene name and board snapshot across
 * manager instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using VELBEVEX;
using VELBEVEX.Network;
using Marine.Purchase;
using VELBEVEX.AssetBundle;
using Marine.Invite;
using UnityEngine.UI;
using Marine.Menu.Home;
using Marine.Menu.Home.Port;
using Marine.Menu.Tree;
using Marine.Menu.Stage.World;
using Marine.Menu.Gacha;
using Marine.Menu.Enhance;
using Marine.Menu.Sally;
using Marine.Menu.Collection;

namespace Marine.Menu
{
	public class MenuManager : SingletonMonoBehaviour<MenuManager>
	{
		[SerializeField] private Camera cameraUI;
		[SerializeField] private RenderTexture homeRenderTexture;
		[SerializeField] private RenderTexture uniqueRenderTexture;

		/// <summary>
		/// Scene that OnInitialize opens first. Load may set it before the menu scene loads, and
		/// AdditiveScene resets it to Home, so later loads default to Home.
		/// </summary>
		private static string firstSceneName = Home.Home.SceneName; // "Home"
		/// <summary>
		/// Static snapshot made by SaveRenderTexture, so it outlives the manager and its render
		/// texture; BoardTexture falls back to it.
		/// </summary>
		private static Texture2D boardTexture2d = null;
		private MenuSceneBase currentMenu = null;
		private MenuSceneBase nextMenu = null;
		/// <summary>
		/// GetInstance and IsLoaded search this list by scene name, so a menu can be reused only
		/// after AddLoadedScene has registered it.
		/// </summary>
		private static List<MenuSceneBase> loadedScenes = new List<MenuSceneBase>();
		/// <summary>
		/// Back stack of scene names, with index 0 being the current scene; SaveBackScene pushes or
		/// trims it and OnBackMenu pops it.
		/// </summary>
		private static List<string> returnedSceneNames = new List<string>();
		/// <summary>
		/// True from the start of AdditiveScene until LoadCompleted or LoadError; while set,
		/// ChangeScene, AdditiveScene and OnBackMenu do nothing.
		/// </summary>
		private bool isChangeScene = false;
		private RenderTexture boardRenderTexture = null;
		private InviteModel inviteModel = new InviteModel();

		public static List<MenuSceneBase> LoadedScenes { get { return loadedScenes; } }
		/// <summary>
		/// During a transition this is still the menu being left, because currentMenu only changes
		/// in LoadCompleted.
		/// </summary>
		public static MenuSceneBase PreviousMenu { get { return (null != SingletonMonoBehaviour<MenuManager>.Instance ? SingletonMonoBehaviour<MenuManager>.Instance.currentMenu : null); } }
		public MenuSceneBase NextMenu { get { return this.nextMenu; } }
		public RenderTexture HomeTexture { get { return homeRenderTexture; } }
		public RenderTexture UniqueTexture { get { return uniqueRenderTexture; } }
		/// <summary>
		/// Live board render texture if one is set, otherwise the saved snapshot.
		/// </summary>
		public Texture BoardTexture { get { return ((Texture)this.boardRenderTexture) ?? boardTexture2d; } }
		public bool IsChangeScene { get { return this.isChangeScene; } }

		private void Start()
		{
			GameManager.Instance.CameraUI = cameraUI;
			GameManager.Instance.InitializedEvent += OnInitialize;
			GameManager.ReleasedEvent += ReleaseAllMenu;
		}

		private void OnInitialize()
		{
			// MenuCommon has to be loaded first, because its callback initialises it with
			// OnBackMenu as the back handler and only then opens the first scene.
			AssetLoader.LoadSceneAsObservable(string.Format(AssetPath.SCENES, "MenuCommon"), UnityEngine.SceneManagement.LoadSceneMode.Additive).Subscribe
			(
				s =>
				{
					// MenuCommonの初期化
					MenuCommon.Instance.Initialize(cameraUI, OnBackMenu);
					// isReturned is false, so the first scene is recorded on the back stack.
					AdditiveScene(firstSceneName, null, null, false, TransitionType.Loading);

					// Invite通知APIの初期化
					inviteModel.RetryUntilSuccess = true;
					inviteModel.OnWillLogIn();
					inviteModel.OnLoginComplete();
				}
			);
		}

		/// <summary>
		/// Stores an optional start scene, then loads the Menu scene in Single mode; for Home it
		/// first asks HomeModel for the actual home scene name and stores that.
		/// </summary>
		public static void Load(string sceneName = null)
		{
			if (!string.IsNullOrEmpty(sceneName))
			{
				firstSceneName = sceneName;
			}
			if (firstSceneName == Marine.Menu.Home.Home.SceneName)
			{
				// HomeなのでHomeシーンのシーン名を取得
				ToHomeMenu
				(
					(string name) =>
					{
						firstSceneName = name;
						AssetLoader.LoadSceneAsObservable(string.Format(AssetPath.SCENES, Scene.Menu), UnityEngine.SceneManagement.LoadSceneMode.Single).Subscribe(s => { });
					}
				);
			}
			else
			{
				AssetLoader.LoadSceneAsObservable(string.Format(AssetPath.SCENES, Scene.Menu), UnityEngine.SceneManagement.LoadSceneMode.Single).Subscribe(s => {});
			}
		}

		#region scene
		/// <summary>
		/// Ignores the request during a change or when the target is already current. It disables
		/// input on the current menu for the transition and turns it back on only in the error
		/// path.
		/// </summary>
		public void ChangeScene(string sceneName, Action<MenuSceneBase> completedEvent = null, SceneLoadErrorDelegate errorEvent = null, bool isReturned = false, TransitionType transitionType = TransitionType.Loading)
		{
			if (this.isChangeScene || (null != currentMenu && currentMenu.SceneName == sceneName))
			{
				return;
			}
			if (null != currentMenu)
			{
				currentMenu.SetRaycaster(false);
			}
			AdditiveScene(sceneName, 
						 (MenuSceneBase menu) =>
			{
						 // Arriving at Home releases the cached models of the other menus.
						 if (menu.SceneName == Marine.Menu.Home.Home.SceneName)
				{
							 ReleaseModels(); // ホーム画面に戻るときはModelをリリースしておく
						 }
						 if (null != completedEvent)
				{
							 completedEvent.Invoke(menu);
						 }
					 },
						 () =>
			{
						 if (null != currentMenu)
				{
							 currentMenu.SetRaycaster(true);
						 }
						 if (null != errorEvent)
				{
							 errorEvent.Invoke();
						 }
					 },
						 isReturned, transitionType
					 );
		}

		private void AdditiveScene(string sceneName, Action<MenuSceneBase> completedEvent = null, SceneLoadErrorDelegate errorEvent = null, bool isReturned = false, TransitionType transitionType = TransitionType.Loading)
		{
			// Repeats the guard because OnInitialize calls this method directly, without going
			// through ChangeScene.
			if (this.isChangeScene || (null != PreviousMenu && PreviousMenu.SceneName == sceneName))
			{
				return;
			}
			LHDebug.LogFormat("[AdditiveScene] {0}", sceneName);
			this.isChangeScene = true;

			firstSceneName = Home.Home.SceneName; // "Home"

			TransitionManager.FadeIn
			(
				() =>
				{
					// Popups are closed inside the fade-in callback, before either menu changes
					// state.
					PopupWindowManager.CloseAll();

					// If the scene is not loaded, its asset scene is loaded and the menu is looked
					// up afterwards; GetInstance finds it only if the new scene has registered
					// itself through AddLoadedScene.
					if (!IsLoaded(sceneName))
					{
						string assetSceneName = string.Format(AssetPath.SCENES, sceneName);
						AssetLoader.LoadSceneAsObservable(assetSceneName, UnityEngine.SceneManagement.LoadSceneMode.Additive).Subscribe
						(
							s =>
							{
								if (null != currentMenu)
								{
									currentMenu.OnBackground();
								}
								var menu = MenuManager.GetInstance(sceneName);
								nextMenu = menu;
								menu.OnSceneLoadCompleted(cameraUI, true, () =>
								{
									LoadCompleted(menu, isReturned);
									if (null != completedEvent)
									{
										completedEvent.Invoke(menu);
									}
								}, () =>
								{
									LoadError();
									if (null != errorEvent)
									{
										errorEvent.Invoke();
									}
									// On failure only the just-loaded asset scene is unloaded; the
									// reuse path below keeps its scene because it was already
									// loaded.
									AssetLoader.UnloadScene(assetSceneName, true);
								});
							}
						);
					}
					else
					{
						MenuSceneBase menu = MenuManager.GetInstance(sceneName);
						nextMenu = menu;
						if (!isReturned)
						{
							// LoadCompleted calls SaveBackScene again, but then the name is at
							// index 0, and RemoveRange(0, 0) changes nothing, so no duplicate is
							// pushed.
							SaveBackScene(menu);
						}
						if (null != currentMenu)
						{
							currentMenu.OnBackground();
						}
						menu.OnInitialize(cameraUI, true, () =>
						{
							LoadCompleted(menu, isReturned);
							if (null != completedEvent)
							{
								completedEvent.Invoke(menu);
							}
						}, () =>
						{
							LoadError();
							if (null != errorEvent)
							{
								errorEvent.Invoke();
							}
						});
					}
				},
				transitionType
			);
		}

		/// <summary>
		/// Success path: records the scene unless it was reached by going back, then ends the
		/// change and makes the menu current.
		/// </summary>
		private void LoadCompleted(MenuSceneBase menu, bool isReturned)
		{
			if (!isReturned)
			{
				SaveBackScene(menu);
			}
			this.isChangeScene = false;
			this.currentMenu = menu;
		}

		/// <summary>
		/// Failure path: brings the previous menu back to the foreground, points nextMenu at it
		/// again and fades out.
		/// </summary>
		private void LoadError()
		{
			if (null != currentMenu)
			{
				currentMenu.OnForeground();
			}
			this.nextMenu = currentMenu;
			TransitionManager.FadeOut(() => {});
			this.isChangeScene = false;
		}

		/// <summary>
		/// Example: with stack [B, A], opening new scene C gives [C, B, A]; opening A again finds
		/// index 2, and RemoveRange(0, 2) leaves [A]. Scenes flagged isDontBack are never pushed.
		/// </summary>
		private void SaveBackScene(MenuSceneBase menu)
		{
			if (menu.SceneName == Marine.Menu.Home.Home.SceneName)
			{
				// Homeに行く時点で戻る場所はHome以外ないので、一つしか格納しないようにする
				returnedSceneNames.Clear();
				return;
			}

			int index = returnedSceneNames.FindIndex(n => n == menu.SceneName);
			if (0 > index)
			{
				if (!menu.Element.isDontBack)
				{
					returnedSceneNames.Insert(0, menu.SceneName);
				}
			}
			else 
			{
				returnedSceneNames.RemoveRange(0, index);
			}
		}

		public void BackMenu()
		{
			OnBackMenu();
		}

		/// <summary>
		/// HomeModel.Load resolves the home scene name. Without a callback the live manager changes
		/// to it; with one, the name is passed to the caller, as Load does.
		/// </summary>
		public static void ToHomeMenu(SceneNameDelegate completedEvent = null)
		{
			var model = Marine.Menu.Home.HomeModel.Instance;
			model.Load(
				(string sceneName) =>
				{
					if (null == completedEvent)
					{
						if (null != SingletonMonoBehaviour<MenuManager>.Instance)
						{
							SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene(sceneName);
						}
					}
					else
					{
						completedEvent.Invoke(sceneName);
					}
				}
			);
		}
		#endregion scene

		#region back menu
		private void OnBackMenu()
		{
			if (this.isChangeScene)
			{
				Debug.LogError("MenuManager.OnBackMenu: Changing scene now.");
				return;
			}

			// Example: with stack [C, B, A], C is removed and B is opened with isReturned true,
			// leaving [B, A]. With one entry or none, or from HomePort or Town, it goes Home.
			if (1 < returnedSceneNames.Count && this.currentMenu.SceneName != SceneNames.HomePort && currentMenu.SceneName != SceneNames.Town)
			{
				returnedSceneNames.RemoveAt(0);
				ChangeScene(returnedSceneNames[0], null, null, true);
			}
			else
			{
				ToHomeMenu();
			}
		}
		#endregion back menu

		public void SetRenderTexture(RenderTexture renderTexture)
		{
			boardRenderTexture = renderTexture;
		}

		public void ToBattlePhase()
		{
			// The board snapshot must be taken before ReleaseAllMenu unloads the scenes that own
			// the render texture.
			SingletonClass<SallyModelManager>.Instance.ReleaseFriend();
			SaveRenderTexture();
			ReleaseAllMenu();
		}

		private void SaveRenderTexture()
		{
			if (null != boardRenderTexture)
			{
				// ReadPixels copies from the active render texture, so it is made active for the
				// copy and reset afterwards. Clearing the field makes BoardTexture return the
				// snapshot.
				RenderTexture.active = boardRenderTexture;
				boardTexture2d = new Texture2D(boardRenderTexture.width, boardRenderTexture.height, TextureFormat.ARGB32, false, false);
				boardTexture2d.ReadPixels(new Rect(0, 0, boardRenderTexture.width, boardRenderTexture.height), 0, 0);
				boardTexture2d.Apply();
				RenderTexture.active = null;
				boardRenderTexture = null;
			}
		}

		public static bool IsThroughScene(string sceneName)
		{
			if (null == returnedSceneNames)
			{
				return false;
			}
			// True if the scene is anywhere on the back stack.
			return returnedSceneNames.Any(n => n == sceneName);
		}

		/// <summary>
		/// 指定のシーン以外をDeactiveがtrueにします
		/// </summary>
		/// <param name="sceneName">対象外にするシーン名</param>
		public void DeactiveOthers(string sceneName)
		{
			// Picks scenes that are not yet deactivated and not the named one. Each gets
			// OnRenderPhase now and Unload one frame later. Unlike UnloadOthers, loadedScenes is
			// left unchanged here.
			MenuSceneBase[] unloadScenes = loadedScenes.Where(l => !l.IsDeactiveScene && l.SceneName != sceneName).ToArray();
			foreach (var unloadScene in unloadScenes)
			{
				unloadScene.OnRenderPhase();
			}

			// With nothing to unload it returns before blocking UI input.
			if (0 >= unloadScenes.Length)
			{
				return;
			}
			
			UIManager.ForceBlock(true);
			this.DelayFrame(1).Subscribe
			(
				_ =>
				{ 
					int unloadCount = 0;
					foreach (var unloadScene in unloadScenes)
					{
						unloadScene.Unload
						(
							() =>
							{
								// Input stays blocked until the last unload callback has fired;
								// the counter is compared with the array length.
								if (++unloadCount == unloadScenes.Length)
								{
									UIManager.ForceBlock(false);
								}
							}
						);
					}
				}
			);
		}

		// 指定シーン以外をアンロードします
		public void UnloadOthers(string sceneName)
		{
			// The loop runs over an array copy, so removing entries from loadedScenes inside it is
			// allowed. No input blocking and no completion callback.
			MenuSceneBase[] unloadScenes = loadedScenes.Where(l => l.SceneName != sceneName).ToArray();
			foreach (var unloadScene in unloadScenes)
			{
				loadedScenes.Remove(unloadScene);
				unloadScene.Unload(null);
			}
		}

		public void AddLoadedScene(MenuSceneBase menu)
		{
			// Duplicates are detected by reference and only logged.
			if (!loadedScenes.Contains(menu))
			{
				loadedScenes.Add(menu);
			}
			else
			{
			LHDebug.LogWarning(string.Format("AssetScene is duplicated: {0}", menu.SceneName));
			}
		}

		public void RemoveLoadedScene(string sceneName)
		{
			// Removes every entry with the name, not just the first.
			loadedScenes.RemoveAll(l => l.SceneName == sceneName);
		}

		public static MenuSceneBase GetInstance(string sceneName)
		{
			return loadedScenes.FirstOrDefault(l => l.SceneName == sceneName);
		}

		public static bool IsLoaded(string sceneName)
		{
			return loadedScenes.Any(l => l.SceneName == sceneName);
		}

		/// <summary>
		/// Static and subscribed to GameManager.ReleasedEvent. Each scene is backgrounded and
		/// unloaded at once, then the list and the Menu scene are released.
		/// </summary>
		public static void ReleaseAllMenu()
		{
			foreach (var scene in loadedScenes)
			{
				scene.OnBackground();
				scene.UnloadImmediate();
			}
			loadedScenes.Clear();
			AssetLoader.UnloadScene(string.Format(AssetPath.SCENES, Scene.Menu), false, null);
        }

		public void ReleaseModels()
		{
			SingletonClass<WorldModel>.Instance.Release();
			SingletonClass<HomePortModel>.Instance.Release();
			SingletonClass<TownModel>.Instance.Release();
			SingletonClass<TreeModel>.Instance.Release();
			SingletonClass<GachaModel>.Instance.Release();
			SingletonClass<EnhanceModel>.Instance.Release();
            SingletonClass<FriendModelManager>.Instance.Release();
            IconLoader.Release();
            SingletonClass<CollectionModel>.Instance.Release();
			SingletonClass<SallyModelManager>.Instance.ReleaseFriend();
		}
		
		private void OnApplicationPause(bool isPause)
		{
			// Runs on resume only. The invite pre-login step always runs; the resume API is
			// skipped before the tutorial ends or while IAP asks for pauses to be ignored.
			if (!isPause)
			{
				// Invite通知用のログイン前処理
				inviteModel.OnWillLogIn();

				if (!GameManager.IsTutorialEnd || IAPManager.Instance.IsIgnoreApplicationPause)
				{
					return;
				}

				CallResumeAPI();
			}
		}

		/// <summary>
		/// Retries until it succeeds. Errors of level Others show an error popup whose action
		/// retries; other errors retry at once. Success completes the invite login.
		/// </summary>
		private void CallResumeAPI()
		{
			PlayerResume command = new PlayerResume();
			command.OnRequestAsObservable().Subscribe(
				_ =>
				{
					inviteModel.OnLoginComplete();
				}, (ex) =>
				{
					NetworkException ne = ex as NetworkException;
					if (ne.ErrorLevel == ErrorLevel.Others)
					{
						PopupWindowManager.NetworkError(ex.Message, CallResumeAPI);
					}
					else
					{
						CallResumeAPI();
					}
				}
			);
		}

		protected override void OnDestroy ()
		{
			// MenuCommon is unloaded only when the game is not exiting. After that, models, the
			// scene list and all three render textures are released, and the static event handler
			// is removed.
			if (!GameManager.IsExitGame)
			{
				AssetLoader.UnloadScene(string.Format(AssetPath.SCENES, Scene.MenuCommon), true, null);
			}
			ReleaseModels();
			loadedScenes.Clear();
			if (null != homeRenderTexture) 
			{
				homeRenderTexture.Release();
				homeRenderTexture = null;
			}
			if (null != uniqueRenderTexture)
			{
				uniqueRenderTexture.Release();
				uniqueRenderTexture = null;
			}
			if (null != boardRenderTexture)
			{
				boardRenderTexture.Release();
				boardRenderTexture = null;
			}
			GameManager.ReleasedEvent -= ReleaseAllMenu;
			base.OnDestroy ();
		}
	}
}
