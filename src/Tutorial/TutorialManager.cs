/*
 * Starts the tutorial and returns players to the scene for their saved step. Instance lazily
 * creates a single copy from a Resources prefab and keeps it across scene loads, and Release
 * destroys it. Initialize asks TutorialModel for save data, loads the master's initial assets,
 * then ProcessTutorial picks a scene or menu from the progress type. OnTutorialEnd is handed to
 * the presenter, which calls it when a scenario finishes the tutorial; it reloads game data and
 * default assets before opening Home. StartTutorial finds the scenario whose progress equals the
 * given type's value and runs it in the presenter.
 */
using System;
using System.Linq;
using VELBEVEX.Network;
using UnityEngine;
using UnityEngine.UI;
using Marine.Menu;
using UniRx;
using UniRx.Triggers;
using UnityEngine.SceneManagement;
using Marine;
using VELBEVEX.Text;
using VELBEVEX.Sound;
using Marine.Ship;

namespace Marine.Tutorial
{
	public class TutorialManager : MonoBehaviour
	{
		/// <summary>
		/// {0} is filled with GameManager.ResourceServerAddress in PlayOpening.
		/// </summary>
		private const string OpeningMoviePath = "{0}movie/opening.mp4";
		private static TutorialManager instance = null;
		[SerializeField] private TutorialMaster master = null;
		[SerializeField] private TutorialPresenter tutorialPresenter = null;
		/// <summary>
		/// シングルトン.
		/// </summary>
		/// <value>The instance.</value>
		public static TutorialManager Instance
		{
			get
			{
				if (null == instance)
				{
					// Kept with DontDestroyOnLoad so the same manager survives scene changes until
					// Release clears it.
					instance = Instantiate(Resources.Load<TutorialManager>("TutorialManager"));
					DontDestroyOnLoad(instance);
				}
				return instance;
			}
		}

		public void Initialize()
		{
			// セーブデータ読み込み
			SingletonClass<TutorialModel>.Instance.Initialize(progressType =>
			{
				// アセット読み込み
				LoadAssets(() =>
				{
					// チュートリアルの進行とシーンの管理
					ProcessTutorial(progressType);
				});
			}, ex =>
			{
				// システムエラー
				if (ex.ErrorLevel == ErrorLevel.Others)
				{
					// Others-level errors show a popup and retry from its callback; any other
					// level retries at once, with no retry limit.
					PopupWindowManager.NetworkError(ex.Message, () => Initialize());
				}
				else
				{
					Initialize();
				}
			});

			// チュートリアル初期化
			tutorialPresenter.OnInitialize(OnTutorialEnd);
		}

		/// <summary>
		/// 開放.
		/// </summary>
		public static void Release()
		{
			if(null != instance)
			{
				Destroy(instance.gameObject);
				// Clearing the static field makes the next Instance access load the prefab again.
				instance = null;
			}
		}

		/// <summary>
		/// アセットの読み込みを行う.
		/// </summary>
		/// <param name="completedEvent"></param>
		private void LoadAssets(Action completedEvent)
		{
			// LoadingModel decides from these names whether anything needs loading.
			SingletonClass<LoadingModel>.Instance.SetLoadingAssetNames(master.InitializeAssetNames);

			// 読み込むアセットがあるので呼び出し
			if (SingletonClass<LoadingModel>.Instance.IsExistLoadingAsset)
			{
				// Control passes to the Loading scene and completedEvent is stored on LoadingModel
				// to be run there; otherwise it runs at once within this call.
				TransitionManager.FadeIn("Loading", TransitionType.Fade);
				SingletonClass<LoadingModel>.Instance.LoadCompletedEvent = completedEvent;
			}
			else
			{
				completedEvent();
			}
		}

		/// <summary>
		/// チュートリアルの進行状態によって、シーンの再起動を管理.
		/// </summary>
		/// <param name="progressType">Progress type.</param>
		private void ProcessTutorial(ProgressType progressType)
		{
			// 内部進行状態を戻す
			SingletonClass<TutorialModel>.Instance.Back();

			// Progress was just stepped back by one; only the Start case steps it forward again,
			// so for the other cases the stored value ends one below the progressType used to pick
			// the scene.
			switch (progressType)
			{
					/////////////////
					// シーン管理 //
					/////////////////
				case ProgressType.Start:
					// 内部進行状態を進める
					SingletonClass<TutorialModel>.Instance.Next();
					// A new player first sees the opening movie, streamed from the resource
					// server, and Home loads after it completes.
					PlayOpening(() =>
					{
						TransitionManager.FadeIn(() =>
						{
							MenuManager.Load("Home");
						}, TransitionType.Fade);
					});
					break;
				// Each Home step reopens the Home menu behind a fade.
				case ProgressType.Home1:
				case ProgressType.Home2:
				case ProgressType.Home3:
				case ProgressType.Home4:
				case ProgressType.Home5:
					TransitionManager.FadeIn(
						() => 
						{
							MenuManager.Load("Home");
						}, TransitionType.Fade);
					break;
				case ProgressType.SallyInfo1:
				case ProgressType.SallyInfo2:
				case ProgressType.SallyInfo3:
				case ProgressType.SallyInfo4:
					TransitionManager.FadeIn(
						() =>
						{
							MenuManager.Load("SallyConfirm");
						}, TransitionType.Fade);
					break;
				case ProgressType.BattlePlay1:
				case ProgressType.BattlePlay2:
				case ProgressType.BattlePlay3:
					// Battle steps enter the Battle scene through the Battle transition rather
					// than a menu load.
					TransitionManager.FadeIn("Battle", TransitionType.Battle);
					break;
				case ProgressType.ShipLevelupList:
					TransitionManager.FadeIn(
						() =>
						{
							MenuManager.Load("EnhanceShipLevelUp");
						}, TransitionType.Fade);
					break;
				case ProgressType.Gacha:
				case ProgressType.GachaPlay:
					TransitionManager.FadeIn(
						() =>
						{
							MenuManager.Load("Gacha");
						}, TransitionType.Fade);
					break;
				case ProgressType.Homeport:
				case ProgressType.HomeportRebuildStart:
				case ProgressType.HomeportRebuildCompleted:
					TransitionManager.FadeIn(
						() =>
						{
							MenuManager.Load("HomePort");
						}, TransitionType.Fade);
					break;
				default:
					// Any progress value not listed here logs the player out.
					GameManager.Logout();
					break;
			}
		}

		/// <summary>
		/// 進行の種類を取得して、チュートリアルを開始.
		/// </summary>
		/// <param name="progressType"></param>
		public void StartTutorial(ProgressType progressType)
		{
			// 進行ステップ種類のしなにあるもの
			Scenario data = master.TutorialList.FirstOrDefault(x => progressType.GetHashCode() == x.progress);
			// チュートリアル開始
			tutorialPresenter.OnStart(data, OnTutorialEnd);
		}
			
		/// <summary>
		/// チュートリアルが終了するときのイベント.
		/// </summary>
		private void OnTutorialEnd()
		{
			// Default assets are chosen only after game data has reloaded.
			SingletonClass<GameModel>.Instance.LoadData(() =>
				{
					// アセット読み込み
					SingletonClass<LoadingModel>.Instance.SetDefaultAssets();
					// 読み込むアセットがあるので呼び出し
					if (SingletonClass<LoadingModel>.Instance.IsExistLoadingAsset)
					{
						// Menus are released before leaving for the Loading scene.
						MenuManager.ReleaseAllMenu();
						TransitionManager.FadeIn(() => SceneManager.LoadScene("Loading"), TransitionType.Fade);
						// Runs when loading finishes and fades into Home.
						SingletonClass<LoadingModel>.Instance.LoadCompletedEvent = () => 
						{
							TransitionManager.FadeIn(() => MenuManager.Load("Home"), TransitionType.Fade);
						};
					}
					else
					{
						TransitionManager.FadeIn(() =>
						{
							// With nothing to load, Home opens after the fade and a DelayTime(1)
							// wait.
							this.DelayTime(1).Subscribe(_ =>
							{
								MenuManager.Load("Home");
							});
						}, TransitionType.Fade);
					}
				});
		}

		/// <summary>
		/// オープニングムービー再生.
		/// </summary>
		/// <param name="onCompleted"></param>
		private void PlayOpening(Action onCompleted)
		{
			// The path is appended directly, so the server address needs its own trailing
			// separator.
			string url = string.Format(OpeningMoviePath, GameManager.ResourceServerAddress);
			MovieManager.Instance.StreamingPlay(url, onCompleted);
		}
	}
}
