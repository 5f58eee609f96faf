/*
 * Runs screen-transition curtains from a persistent singleton that is loaded from Resources on
 * first use. FadeIn marks a transition as busy and, depending on the TransitionType, runs the
 * completion action at once (Block, Loading) or when the Fade or Battle Animator's "FadeIn"
 * observable emits. FadeOut plays "FadeOut" on any curtain still flagged as playing, resets the
 * busy count to zero and then runs its callback. OnInitialize must be called once to start the
 * per-frame fade of the loading overlay and the watcher that raises or lowers loadingCount as
 * network or asset loading starts and stops.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System;
using System.Linq;
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;

using VELBEVEX.AssetBundle;
using VELBEVEX.Network;
using VELBEVEX.Sound;

namespace Marine
{
	public class TransitionManager : MonoBehaviour
	{
		#region "Class"
		// Scene切り替わり時のアニメーション用クラス
		public class SceneAnime
		{
			// コンストラクタ
			public SceneAnime()
			{
				Anime = null;
				IsAnimation = false;
			}

			// 現在再生中のアニメーション情報
			public Animator Anime { get; set; }
			public bool IsAnimation { get; set; }

			// Animationの再生開始した時に呼ぶ
			public void Play(Animator anime)
			{
				Anime = anime;
				IsAnimation = true;
			}

			// Animationの停止
			public void Stop()
			{
				Anime = null;
				IsAnimation = false;
			}
		}
		#endregion

		#region "Fields"
		private static TransitionManager instance;
		[SerializeField] private Animator loadingAnime;
		[SerializeField] private Animator fadeAnime;
		[SerializeField] private Animator battleAnime;
		/// <summary>
		/// Alpha units per second: at 4.0 the overlay fades fully in or out in a quarter second.
		/// </summary>
		private float loadingFadeRate = 4.0f;
		[SerializeField] private SoundData battleAnimeOpenSound;
		[SerializeField] private SoundData battleAnimeCloseSound;
		// AssetLoader(ネットワーク)処理を待つカウント
		private int loadingCount = 0;

		// アニメーション再生中のTransitionType
		private TransitionType currentType;
		// TransitionTypeに対応したAnimator
		private Dictionary<TransitionType, Animator> transitionAnime;
		// 現在再生中のアニメーション情報
		private Dictionary<TransitionType, SceneAnime> sceneAnimations = new Dictionary<TransitionType, SceneAnime>();

		#endregion

		#region "Properties"
		// インスタンス
		public static TransitionManager Instance
		{
			get
			{
				if (instance == null)
				{
					// First access instantiates the prefab at Resources/TransitionManager and
					// keeps it across scene loads; later accesses return that same copy.
					instance = Instantiate(Resources.Load<TransitionManager>("TransitionManager"));
					DontDestroyOnLoad(instance);
				}
				return instance;
			}
		}
		// AssetLoaderによる通信までブロック
		bool IsLoadingAnimation { get { return 0 < this.loadingCount; } }
		// トランジション中かを返す処理
		public static bool IsTransition { get { return null != Instance ? 0 < Instance.loadingCount : false; } }
		#endregion

		#region "Methods"
		private void Awake()
		{
			// アニメーションの取得
			transitionAnime = new Dictionary<TransitionType, Animator>();
			// Block maps to a null Animator and gets no SceneAnime entry, so FadeIn routes Block
			// and Loading away from the sceneAnimations lookup.
			transitionAnime.Add(TransitionType.Block, null);
			transitionAnime.Add(TransitionType.Loading, loadingAnime);
			transitionAnime.Add(TransitionType.Fade, fadeAnime);
			transitionAnime.Add(TransitionType.Battle, battleAnime);

			// Scene切り替えアニメーションの初期化
			sceneAnimations.Add(TransitionType.Loading, new SceneAnime());
			sceneAnimations.Add(TransitionType.Fade, new SceneAnime());
			sceneAnimations.Add(TransitionType.Battle, new SceneAnime());
		}

		// Managerの更新開始時の処理
		public void OnInitialize()
		{
			// ローディングのCanvasGroupを取得
			var loadingGroup = loadingAnime.gameObject.GetComponent<CanvasGroup>();
			// ローディングアニメーションのフェードイン・アウト処理
			this.UpdateAsObservable().Subscribe(_ =>
			{
				// Each frame moves alpha toward 1 while anything counts as loading and toward 0
				// otherwise, clamped; the object is deactivated once alpha reaches 0.
				if (IsLoadingAnimation && loadingGroup.alpha < 1.0f)
				{
					loadingGroup.alpha = Mathf.Min(1.0f, loadingGroup.alpha + Time.deltaTime * loadingFadeRate);
				}
				else if (!IsLoadingAnimation && 0.0f < loadingGroup.alpha)
				{
					loadingGroup.alpha = Mathf.Max(0.0f, loadingGroup.alpha - Time.deltaTime * loadingFadeRate);
				}
				loadingAnime.gameObject.SetActive(0.0f < loadingGroup.alpha);
			});

			// ローディングの監視処理
			if (NetworkManager.IsLoading || AssetLoader.IsLoading)
			{
				// Counts loading that is already under way, because Skip(1) below drops the
				// watcher's initial value.
				loadingCount++;
			}
			// DistinctUntilChanged emits only on changes, so each start adds one and each stop
			// removes one, floored at 0.
			this.ObserveEveryValueChanged(_ => AssetLoader.IsLoading || NetworkManager.IsLoading)
				.DistinctUntilChanged()
				.Skip(1)
				.Subscribe(isLoading =>
				{
					if (isLoading)
					{
						loadingCount++;
					}
					else
					{
						loadingCount = Mathf.Max(0, loadingCount - 1);
					}
				});
		}

		// タイプ別にフェードインする処理(SceneNameで指定したSceneに遷移する場合)
		public static void FadeIn(string sceneName, TransitionType type = TransitionType.Block)
		{
			FadeIn(() => { SceneManager.LoadSceneAsync(sceneName); }, type);
		}

		// タイプ別にフェードインする処理(別アニメーションの最後にデバッグ的なActionを挟みたい場合)
		public static void FadeIn(System.Action completedEvent, TransitionType type = TransitionType.Block)
		{
			// Every FadeIn adds one to loadingCount, which keeps IsTransition true until FadeOut
			// resets it to zero.
			Instance.loadingCount++;
			switch (type)
			{
				case TransitionType.Block:
				{
					completedEvent();
					break;
				}
				case TransitionType.Loading:
				{
					// The extra count keeps the loading overlay visible; only FadeOut's reset to
					// zero clears both.
					Instance.loadingCount++;
					completedEvent();
					break;
				}
				default:
				{
					var anime = Instance.FadeInAnime(type, completedEvent);
					// Flags the Fade or Battle curtain as playing, so a later FadeOut knows to
					// close it.
					Instance.sceneAnimations[type].Play(anime);
					break;
				}
			}
			
		}

		// 画面遷移し終わったら黒い幕を開ける処理
		public static void FadeOut(System.Action completedEvent = null)
		{
			// 再生中で現在使用している幕の情報を取得
			var animes = Instance.sceneAnimations.Where(l => l.Value.IsAnimation && (l.Key == TransitionType.Battle || l.Key == TransitionType.Fade))
				.Select(l => l.Key).ToArray();

			// 再生中の幕がある場合のみFadeOutのアニメーションを再生する
			if (0 < animes.Length)
			{
				foreach (var anime in animes)
				{
					// 再生キャンセル
					var currentAnime = Instance.sceneAnimations[anime].Anime;
					// The flag is cleared before closing, so a repeated FadeOut does not close
					// this curtain again.
					Instance.sceneAnimations[anime].Stop();
					Instance.FadeOutAnime(currentAnime, () =>
					{
						// UI側でFade/Loading出来なかった問題、SEが鳴らない場合がある問題
						Instance.loadingCount = 0;
						// completedEvent is nulled after its first call, so with two curtains
						// closing the callback still runs once.
						if (completedEvent != null)
						{
							completedEvent();
							completedEvent = null;
						}
					});
				}
			}
			else
			{
				// With no curtain open, the busy count is cleared and the callback runs at once.
				Instance.loadingCount = 0;
				if (completedEvent != null)
				{
					completedEvent();
				}
			}
		}

		// 画面遷移する時の黒い幕を開ける処理
		Animator FadeInAnime(TransitionType type, System.Action completedEvent = null)
		{
			// Remembered so FadeOutAnime can play the open sound; it holds the last FadeIn type,
			// not the type of the curtain being closed.
			currentType = type;
			Animator anime = null;
			if (type == TransitionType.Battle || type == TransitionType.Fade)
			{
				// アニメーションを再生
				anime = transitionAnime[type];
				anime.gameObject.SetActive(true);
				// completedEvent runs only when this observable emits, so a scene load passed from
				// FadeIn(string) waits for the FadeIn animation.
				anime.PlayAsObservable("FadeIn", 0)
					.Subscribe(_ =>
					{
						if (completedEvent != null)
						{
							completedEvent();
						}
					});
			}
			else
			{
				if (completedEvent != null)
				{
					completedEvent();
				}
			}

			// BattleTransitionの場合SEを鳴らす(Blockに引っかかりFade Outしても鳴らないので処理変更)
			if (type == TransitionType.Battle)
			{
				// The close sound plays here at FadeIn, whether or not a FadeOut follows.
				SoundManager.Instance.PlaySe(battleAnimeCloseSound);
			}

			return anime;
		}

		// 画面遷移が終わった時の黒い幕を開ける処理
		void FadeOutAnime(Animator anime, System.Action completedEvent = null)
		{
			// A null Animator skips the animation and runs the callback immediately.
			if (null != anime)
			{
				anime.gameObject.SetActive(true);
				anime.PlayAsObservable("FadeOut", 0)
					.Subscribe(info =>
					{
						// The curtain object is hidden again after its FadeOut plays.
						anime.gameObject.SetActive(false);
						if (completedEvent != null)
						{
							completedEvent();
						}
					});
			}
			else
			{
				if (completedEvent != null)
				{
					completedEvent();
				}
			}

			// BattleTransitionの場合は戻りSEを鳴らす
			if (currentType == TransitionType.Battle)
			{
				SoundManager.Instance.PlaySe(battleAnimeOpenSound);
			}
		}
		#endregion
	}
}
