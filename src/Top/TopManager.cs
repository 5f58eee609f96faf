/*
 * Runs the title scene. Start hooks the game manager's initialization event; the first time it
 * fires, a voice and the BGM play, the version label is filled and the screen fades out, after
 * which OnStart wires the buttons. Pressing start may first show the user policy, then OnNext
 * opens the tutorial if it is not finished; otherwise it loads user data and goes home, through
 * the loading scene when assets need downloading. The static isLoading flag makes Load do nothing
 * until initialization ends.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UniRx;
using UniRx.Triggers;
using VELBEVEX;
using VELBEVEX.Sound;
using VELBEVEX.Text;
using VELBEVEX.AssetBundle;
using Marine.Menu;
using Marine.Tutorial;
using Marine.WebView;

namespace Marine.Top
{
	/// <summary>
	/// タイトル画面の本体
	/// </summary>
	public class TopManager : MonoBehaviour
	{
		// ボイスの再生用
		private const string VoiceNameFormat = "Voice/pr02_{0:D2}";
		private static int voiceId = 0;
		/// <summary>
		/// Returns the stored id if one is set, otherwise picks 1 to 5 (the int upper bound of
		/// Range is exclusive) and stores it, so reads agree until OnInitialized resets it; e.g. 3
		/// gives Voice/pr02_03.
		/// </summary>
		public static int VoiceId
		{
			get
			{
				int value = (0 < voiceId) ? voiceId : UnityEngine.Random.Range (1, 6);
				voiceId = value;
				return value;
			}
		}

		// インスペクタ引渡し用
		[SerializeField]
		private Button nextButton;
		[SerializeField]
		private Button transferButton;
		[SerializeField]
		private Button supportMenuButton;
		[SerializeField]
		private Text versionText;
		[SerializeField]
		private BgmDataScriptableObject bgmData;
		[SerializeField]
		private TransferTopPopup transferTopPopup;
		[SerializeField]
		private SimpleWebPopupPresenter policyUserPopup;
		[SerializeField]
		private SupportMenuPopup supportMenuPopup;

		// 1度ロードしたことにするのでフラグで管理する
		private static bool isLoading;
		// シーンロード直後に一度だけ呼ぶための処理
		private bool isInitialized = false;

		void Start ()
		{
			// ローディング中はモデルの初期化が行われない為、ボタンは押せない
			isLoading = true;

			SingletonMonoBehaviour<GameManager>.Instance.InitializedEvent += OnInitialized;
		}

		void OnDestroy() 
		{
			if(GameManager.IsExitGame == false)
				AssetLoader.UnloadScene (TopResource.GetScenePath (), false);

			// The game manager may already be gone at teardown, so the handler is removed only
			// when an instance exists.
			if(null != SingletonMonoBehaviour<GameManager>.Instance)
			{
				SingletonMonoBehaviour<GameManager>.Instance.InitializedEvent -= OnInitialized;
			}
		}

		/// <summary>
		/// シーンの読み込み
		/// </summary>
		public static void Load()
		{
			// Start sets the flag and OnInitialized clears it, so calls in between are ignored
			// instead of loading the scene again.
			if (isLoading) {
				return;
			}

			AssetLoader.LoadSceneAsObservable (TopResource.GetScenePath (), UnityEngine.SceneManagement.LoadSceneMode.Single).Subscribe (_ => {
			});
		}

		private void OnInitialized ()
		{
			// Setup runs only the first time the event reaches this instance.
			if (isInitialized) {
				return;
			}

			isInitialized = true;
			isLoading = false;

			//ボイス再生
			var voiceResource = Resources.Load<SoundData> (string.Format (VoiceNameFormat, VoiceId));
			SingletonMonoBehaviour<SoundManager>.Instance.PlayVoice (voiceResource);
			// Reset so the next visit to the title picks a new random voice.
			voiceId = 0;

			//ローカル通知の初期化
			SingletonClass<LocalNotificationManager>.Instance.Init ();

			//BGM再生
			SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm (bgmData, 1f, 0.5f);
			if (!string.IsNullOrEmpty (BasicConfig.Instance.BuildVersion)) {
				// Yields "Ver.{bundle} ({build})" when a build version is set, otherwise just
				// "Ver.{bundle}".
				versionText.text = string.Format ("Ver.{0} ({1})", PluginManager.GetBundleVersion (), BasicConfig.Instance.BuildVersion);
			} else {
				versionText.text = string.Format ("Ver.{0}", PluginManager.GetBundleVersion ());
			}

			// Buttons are wired only after the fade-out ends, in OnStart.
			TransitionManager.FadeOut (OnStart);
		}

		/// <summary>
		/// 初期化後の処理
		/// </summary>
		private void OnStart ()
		{
			nextButton.OnClickAsObservableWithTime (0.5f).Subscribe (_ => {

				// The policy is shown only when the saved accepted version is below the current
				// one; accepting saves the current version first, so it is not shown again until
				// that version rises.
				if(GameManager.UserSaveData.UserPolicyVersion < GameManager.PolicyVersion)
				{
					//ユーザー情報ポリシー
					string url = WebViewModel.GetUrl (AccessType.PolicyUser);
					SimpleWebPopupPresenter.Create (policyUserPopup, url, ()=>{
						GameManager.UserSaveData.UserPolicyVersion = GameManager.PolicyVersion;
						GameManager.UserSaveData.Save();
						OnNext();
					}, TextManager.Get(VELBEVEX.Text.Top.PolicyTitle));
				}
				else
					OnNext();
			});

			transferButton.OnClickAsObservableWithTime (0.5f).Subscribe (_ => 
			{
				TransferTopPopup.Show(transferTopPopup, ()=>{ GameManager.Logout(); });
			});

			supportMenuButton.OnClickAsObservableWithTime (0.5f).Subscribe (_ => 
			{
				SupportMenuPopup.Show(supportMenuPopup);
			});
			BackButtonManager.SetBackTop ();
		}

		public void OnNext()
		{
			BackButtonManager.ResetEvent ();

			if(GameManager.IsTutorialEnd)
			{
				// チュートリアル済み
				var loadingModel = SingletonClass<LoadingModel>.Instance;

				// ユーザーデータ取得（取得完了後に読み込み画面へ遷移させる）
				SingletonClass<GameModel>.Instance.LoadData (()=>{
					// ローディング時に読み込むアセットを設定する
					loadingModel.SetDefaultAssets();

					// 表示したいローディング画像が存在している場合、読み込み画面を表示させる
					if( loadingModel.IsExistLoadingAsset )
					{
						// ローディング画面へ遷移
						TransitionManager.FadeIn (() => { SceneManager.LoadScene("Loading"); }, TransitionType.Fade);

						// ローディング終了時に呼ばれる
						loadingModel.LoadCompletedEvent = ()=>{
							// Assigned right after the fade starts; LoadingModel runs it when the
							// loading screen's next button is pressed, then clears it.
							TransitionManager.FadeIn (() => { MenuManager.Load (MenuResource.HomeName); }, TransitionType.Fade);
						};
					}
					// 読み込む画像が存在しない場合はそのままホーム画面へ
					else
					{
						// With nothing left to download, the loading scene is skipped.
						TransitionManager.FadeIn (() => { MenuManager.Load (MenuResource.HomeName); }, TransitionType.Fade);
					}
				});
			}
			else
			{
				// チュートリアル選択画面に遷移
				TutorialManager.Instance.Initialize ();
			}
		}
	}
}
