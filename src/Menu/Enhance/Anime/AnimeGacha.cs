/*
 * Plays the gacha reveal cut. The number of ships GachaModel returned picks the single or multi
 * controller. Taps then move through the Start or Drop state, then Loop, then a drop coloured by
 * rarity, and the ships are revealed one by one. Shared flags drive the flow: isSkipable gates the
 * skip tap, current counts revealed ships (the shown ship is current - 1), isCountUp lets that
 * count rise once per turn, and isEnd stops the per-ship loop and lets a tap or the all-skip
 * button call OnNextScene. SetShipData fills a ship card, and SetGetSound queues the rarity jingle
 * after each End state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Utility;
using VELBEVEX.AssetBundle;
using UniRx;
using UniRx.Toolkit;
using UniRx.Triggers;
using VELBEVEX.Sound;
using Marine.Menu.Gacha;

// UI１つ（またはひとかたまり）に対して１つのスクリプト
namespace Marine.Menu.Enhance.Anime
{
    /// <summary>
    /// ガチャアニメ
    /// </summary>
	public class AnimeGacha : CutAnimeBase
	{
		/// <summary>
		/// Controller and ship card used when exactly one ship was drawn.
		/// </summary>
		[Serializable]
		public struct Single
		{
            public RuntimeAnimatorController anime;

            public Ship mainShipIcon;
        }

		/// <summary>
		/// Controller, mini icon row and main card used for a multi draw; shipIcons must have at
		/// least as many entries as GetShipList, since SetMulti indexes it by ship position.
		/// </summary>
		[Serializable]
		public struct Multi
		{
            public RuntimeAnimatorController anime;

            public ShipIconMini[] shipIcons;

            public Ship mainShipIcon;

            public string endAnimeState;

            /// <summary>
            /// SetMulti points this listener's next observer at NextShipMulti.
            /// </summary>
            public AnimeEventListener eventListner;
        }

		[Serializable]
		public struct Param
		{
            [Header("開始時の演出がスキップ可能になるまでの時間(s)")]
            public float firstSkipTime;

            [Header("２回目のスキップが可能になるまでの時間(s)")]
            public float secondSkipTime;

            [Header("最終アニメを終わりと判断するまでの時間(s)")]
            public float endAnimeTime;

            [Header("艦艇取得の音がなるタイミング(s)")]
            public float endSoundTime;
        }

		/// <summary>
		/// Card widgets filled by SetShipData; all three name Texts are cleared and only one is
		/// then set, chosen by name length.
		/// </summary>
		[Serializable]
		public struct Ship
		{
			public Image[] icons;

            public Image typeIcon;

            public Text name1_5;

            public Text name6_8;

            public Text name9_11;

            public GameObject[] stars;

            public GameObject[] shineEffects;
        }

		[Serializable]
		public struct Sound
		{
            [Header("開始時のタップ待ち")]
            public SoundData dive2;

            [Header("☆５以上を引いた時")]
            public SoundData rareHit;

            [Header("☆５未満を引いた時")]
            public SoundData normal;
		}

        /// <summary>
        /// A rarity at or above this value plays the rareHit jingle in SetGetSound instead of
        /// normal.
        /// </summary>
        const int RareHit = 5;

        [SerializeField]
        bool isDebugMode;

        [SerializeField]
        bool debugIsSingle;

        [SerializeField]
        int debugMaxRarity;

        /// <summary>
        /// Seconds before the tap that leaves the scene starts being watched; that tap still needs
        /// isEnd.
        /// </summary>
        [SerializeField]
        float skipWaitTime;

        [SerializeField]
        Animator changeTypeAnime;

        [SerializeField]
        Animator anime;

		[SerializeField]
		Single single;

		[SerializeField]
		Multi multi;

        [SerializeField]
        Param param;

        [SerializeField]
        Sound sound;

        [SerializeField]
        SoundHelper soundHelper;

        [SerializeField]
        SoundData tapSe;

        [SerializeField]
        UnityEngine.UI.Button AllSkipButton;

        bool isSingle = false; // 単発ガチャか

        /// <summary>
        /// Counts the ships revealed in a multi draw, so the ship being shown is
        /// GetShipList[current - 1]; 0 means none has been revealed yet.
        /// </summary>
        int current = 0; // 現在表示している船が何番目か

        /// <summary>
        /// Set when the tenth multi ship is reached, when the single End anime finishes or when
        /// all-skip is pressed; it blocks further per-ship steps and enables leaving.
        /// </summary>
        bool isEnd = false;

        /// <summary>
        /// Opened secondSkipTime after the drop tap and again after each Next; closed when a ship's
        /// End wait completes or when a skip plays End.
        /// </summary>
        bool isSkipable = false;

        /// <summary>
        /// カウントアップが行われたかのフラグ
        /// </summary>
        bool isCountUp;

        #region property

        /// <summary>
        /// シーン名
        /// </summary>
        public override string SceneName
		{
			get { return "AnimeGacha"; }
		}

        //戻り先のシーン名
        public override string ReturnSceneName
        {
            get { return "Gacha"; }
        }

        #endregion

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="loadCompletedEvent">ロード完了時に呼ばれる処理</param>
        /// <param name="errorEvent">エラー発生時に呼ばれる処理</param>
        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			// アイコンのロード
			foreach(var ship in GachaModel.Instance.GetShipList)
			{
				// Icons are requested for every drawn ship up front; loadCompletedEvent is only
				// raised from the asset loader's completion stream below.
				ship.LoadIconAnime(this.gameObject, null);
                ship.LoadIconSmall(this.gameObject, null);
            }
			AssetLoader.LoadCompletedAsObservable.Subscribe(_ => 
			{
				loadCompletedEvent();
			});
		}

		protected override void OnStart()
		{
            base.OnStart();

            // Exactly one drawn ship selects the single controller; any other count uses the multi
            // one.
            isSingle = GachaModel.Instance.GetShipList != null && GachaModel.Instance.GetShipList.Length == 1;
			// Max rarity is read before SortGetShip reorders the list, and it picks the drop
			// colour below.
			int maxRarity = GachaModel.Instance.GetShipListMaxRarity();

            // Sorting before SetSingle or SetMulti means every later index (icons, current - 1)
            // follows the sorted order.
            GachaModel.Instance.SortGetShip();
            
            if (isSingle)
			{
				SetSingle();
			}
			else
			{
				SetMulti();
			}

			// After firstSkipTime, one tap during the Start state jumps straight to Loop; taps
			// before that time are ignored.
			this.DelayTime(param.firstSkipTime)
				.Subscribe(_ =>
				{
					// カードを置くときに画面タッチ
					this.UpdateAsObservable()
						.Where(__ => Input.GetMouseButtonDown(0))
						.Select(x => anime.GetCurrentAnimatorStateInfo(0))
						.Where(x => x.IsName("Start"))
						.Take(1)
						.Subscribe(__ =>
						{
							anime.Play("Loop", 0, 0f);
						});
				});

			// ガチャ開始演出
			this.UpdateAsObservable()
				.Where(__ => Input.GetMouseButtonDown(0))
				.Select(x => anime.GetCurrentAnimatorStateInfo(0))
				.Where(x => x.IsName("Drop"))
				.Take(1)
				.Subscribe(__ =>
				{
					// A tap in the Drop state jumps to Loop without any delay.
					anime.Play("Loop", 0, 0f);
				});

            // Holds the dive SE started on the drop tap so that the skip handler can stop it.
            AudioSource dive2 = null;

            // Loop再生が終わったタイミング
            anime.WaitAsObservable("Loop", 0)
				.Take(1)
				.Subscribe(_ =>
				{
					this.UpdateAsObservable()
						.Where(__ => Input.GetMouseButtonDown(0))
						.Take(1)
						.Subscribe(__ =>
						{
                            // タッチしたら落ちる
							SoundManager.Instance.PlaySe(tapSe);

                            // 落ち音
                            dive2 = SoundManager.Instance.PlaySe(sound.dive2);

                            // For example, maxRarity 4 sets Yellow, 5 or 6 sets Red, and 3 or any
                            // other value falls to Green.
                            switch (maxRarity)
                            {
                                default:
                                    anime.SetTrigger("Green");
                                    break;
                                case 4:
                                    anime.SetTrigger("Yellow");
                                    break;
                                case 5:
                                case 6:
                                    anime.SetTrigger("Red");
                                    break;
                            }


                            // Skipping opens only secondSkipTime after the drop tap.
                            this.DelayTime(param.secondSkipTime)
								.Subscribe(___ =>
								{
									// エフェクトが終わったのでスキップ可能
									isSkipable = true;
								});
						});
				});

			// タッチしたらスキップ
			this.UpdateAsObservable()
				.Where(x => isSkipable)
				.Where(x => !anime.GetCurrentAnimatorStateInfo(0).IsName("End"))
				.Where(x => Input.GetMouseButtonDown(0))
				.Subscribe(_ => 
				{
                    // Each tap that is accepted while skippable and outside End first stops the
                    // dive SE and every sound held by soundHelper.
                    if(dive2 != null)
                    {
                        dive2.Stop();
                        dive2 = null;
                    }

                    soundHelper.OnStopSoundAll();

					// A single draw, or a multi draw past its first ship, jumps to End and closes
					// skipping. On the first multi ship (current 0), Salvage_10 is shown at its
					// last frame and skipping stays open, so a later tap lands here again with
					// current already at 1.
					if(isSingle || current > 0)
					{
						anime.Play("End", 0, 0f);
						isSkipable = false;
					}
					else
					{
						anime.Play("Salvage_10", 0, 1f);
						isSkipable = true;
					}

					if(!isSingle)
					{
						// CountUpLoop counts only once per turn, so this tap and the listener
						// calling NextShipMulti cannot both advance current. From current 0 it
						// becomes 1, so the card shows GetShipList[0].
						CountUpLoop();

						// Iconを現在のShipにする
						int nowGetShipIndex = current - 1;
						SetShipData(multi.mainShipIcon, GachaModel.Instance.GetShipList[nowGetShipIndex]);
					}
				});

            // すべてスキップボタンのイベントに登録
            AllSkipButton.OnClickAsObservable().Take(1).Subscribe(_ =>
            {
                {
                    // Setting isEnd also makes the pending SetMultiLoop waits drop their work.
                    isEnd = true;
                    OnNextScene();
                }
            });

            // Leaving by tap needs skipWaitTime to have elapsed and isEnd to be set; only the
            // first such tap counts.
            this.DelayTime(skipWaitTime)
                .Subscribe(_ =>
                {
                    // タッチしたら終わり
                    this.UpdateAsObservable()
                        .Where(__ => isEnd)
                        .Where(__ => Input.GetMouseButtonDown(0))
                        .Take(1)
                        .Subscribe(__ =>
                        {
                            OnNextScene();
                        });
                });
        }

        /// <summary>
        /// アニメーション開始時に呼ばれる
        /// </summary>
        /// <param name="completedEvent"></param>
        protected override void OnStartAnimation(CompletedDelegate completedEvent)
        {
            // Super.
            base.OnStartAnimation(completedEvent);

            // ※開始時に呼び出すという条件から100％呼ばれるのが確定しているのでここで呼ぶ。
            // 無闇にOnInitializedで差し込むと不要で呼ばれる可能性もあるので注意。
            SoundManager.Instance.FadeOutBgm(1.0f);
        }

        protected override void OnRelease()
        {
            // Pairs with the fade-out in OnStartAnimation, so the BGM returns when the cut is
            // released.
            SoundManager.Instance.FadeInBgm(1.0f);
        }

        //-----------------------------------------------------------------
        // 単発ガチャ
        //-----------------------------------------------------------------
        /// <summary>
        /// 単発ガチャセットアップ
        /// </summary>
        private void SetSingle()
        {
            // The controller is swapped before anything waits on its states, because the End state
            // that is watched below comes from it.
            anime.runtimeAnimatorController = single.anime;
			// アイコン変更
			SetShipData(single.mainShipIcon, GachaModel.Instance.GetShipList[0]);

			// WaitAsObservable ends at its first emission, so the jingle is queued once.
			anime.WaitAsObservable("End", 0)
				.Subscribe(_ =>
				{
					// Queues the jingle that matches the single ship's rarity.
					SetGetSound(GachaModel.Instance.GetShipList[0].Rarity);
				});

			// アニメが終わったらフラグを立てる
			anime.EndAsObservable("End")
				.Subscribe(_ =>
                {
					// Set only after End finishes, which enables the tap to leave that OnStart
					// watches.
					isEnd = true;
                });
		}

        //-----------------------------------------------------------------
        // 複数ガチャ
        //-----------------------------------------------------------------
        /// <summary>
        /// 複数ガチャセットアップ
        /// </summary>
        private void SetMulti()
        {
            // The multi controller must be in place before the first SetMultiLoop waits on its End
            // state.
            anime.runtimeAnimatorController = multi.anime;
            //関数内で、ループの処理
            multi.eventListner.SetNextObserver(() => NextShipMulti());

            // 登場する艦艇の初期化
            for (int i = 0; i < GachaModel.Instance.GetShipList.Length; i++)
			{
				// Every drawn ship gets its mini icon through InitShadow with no unique image; the
				// full Init and the unique image come only when the player taps past that ship in
				// SetMultiLoop.
				multi.shipIcons[i].InitShadow(GachaModel.Instance.GetShipList[i]);
                multi.shipIcons[i].SetUniqueImage(false);
            }

            // The first loop is armed with a no-op callback because no shine effect has been
            // turned on yet.
            GachaShipModel nextShip = GachaModel.Instance.GetShipList[0];
			SetMultiLoop(nextShip, () => { });
		}

		/// <summary>
		/// 各カードが１枚めくれている末代(EndAnimeがPlayされてある画面)までの間に呼ばれる処理
		/// </summary>
		public void NextShipMulti()
		{
			// カウントアップ
			CountUpLoop();

            // After CountUpLoop, current - 1 is the ship just revealed; for example, current 3
            // shows GetShipList[2].
            int nowGetShipIndex = current - 1;
			GachaShipModel model = GachaModel.Instance.GetShipList[nowGetShipIndex];

			// Iconを次のShipにする
		    SetShipData(multi.mainShipIcon, model);

            // 花火エフェクト
            var nextObj = multi.shipIcons[nowGetShipIndex].transform.Find("Eff_Shine_Rank" + model.Rarity).gameObject;
            // The mini icon needs a child named Eff_Shine_Rank plus the rarity, for example
            // Eff_Shine_Rank4, or Find returns null and the line above throws; the effect stays on
            // until the next loop's callback turns it off.
            nextObj.SetActive(true);

            // After the last ship or after all-skip, no further loop is armed.
            if (!isEnd)
            {
                SetMultiLoop(model, () =>
                {
                    // 各ごとの処理
                    nextObj.SetActive(false);
                });
            }
        }

        /// <summary>
        /// Ｎｅｗ、または☆５以上の場合は待ってから次へ進めるようにする
        /// </summary>
        /// <param name="model"></param>
        /// <param name="onLoopOk"></param>
        public void SetMultiLoop(GachaShipModel model, Action onLoopOk)
        {
            // New ships and ships of rarity 5 or above hold for endAnimeTime after reaching End
            // before the tap prompt appears; all others prompt at once.
            TimeSpan time = model.IsNew || model.Rarity >= 5 ? TimeSpan.FromSeconds(param.endAnimeTime) : TimeSpan.Zero;
            // Where(!isEnd) drops this step if all-skip was pressed during the wait.
            anime.WaitAsObservable("End", 0).Delay(time).Where(x => !isEnd).Subscribe(_ =>
            {
                // A multi draw ends at the tenth ship; with current at 10, the tap below only
                // hides the prompt.
                if (current == 10) isEnd = true;

                //演出止める
                isSkipable = false;

                // 次へボタンを表示させるためのイベント
                onLoopOk();
                // The prompt stays visible until the next tap.
                TouchScreenObject.SetActive(true);

                this.UpdateAsObservable().Where(x => Input.GetMouseButtonDown(0)).Take(1).Subscribe(__ =>
                {
                    // 表示は消す
                    TouchScreenObject.SetActive(false);

                    // 次の艦にいく
                    if (!isEnd)
                    {
                        int nowGetShipIndex = current - 1;
                        GachaShipModel nextModel = GachaModel.Instance.GetShipList[nowGetShipIndex];
                        // The revealed ship's mini icon gets its full Init, and it shows the
                        // unique image only when IsNew.
                        multi.shipIcons[nowGetShipIndex].Init(nextModel);
                        multi.shipIcons[nowGetShipIndex].SetUniqueImage(nextModel.IsNew);

                        // Next plays the following ship; isCountUp is cleared below so that the
                        // next CountUpLoop advances current again.
                        anime.SetTrigger("Next");

                        isSkipable = true;// スキップ可能に

                        // １ターン終了＞＞カウントアップ済みなので切り替え
                        isCountUp = false;
                    }
                });
            });

            // WaitAsObservable ends at the first "End" entry, so this queues one jingle for ship
            // current - 1.
            anime.WaitAsObservable("End", 0).Subscribe(_ =>
            {
                int nowGetShipIndex = current - 1;
                SetGetSound(GachaModel.Instance.GetShipList[nowGetShipIndex].Rarity);
            });
        }

		/// <summary>
		/// 取得艦艇情報データ更新
		/// </summary>
		/// <param name="ship"></param>
		/// <param name="model"></param>
		public void SetShipData(Ship ship, ShipModel model)
		{
            // アイコン
            model.LoadIconAnime(gameObject, sp =>
            {
                // The sprite arrives through a callback, so the icons update whenever loading
                // finishes; null slots are skipped.
                foreach (var icon in ship.icons)
                {
                    if (icon != null) icon.sprite = sp;
                }
            });

            // カテゴリ
            ship.typeIcon.sprite = model.CategoryIconSmall;

            // 艦名の文字数で分岐
            string p_strWork = model.Name;
            // All three name slots are cleared so that only the chosen one shows text.
            ship.name1_5.text = string.Empty;
            ship.name6_8.text = string.Empty;
            ship.name9_11.text = string.Empty;
            // Short names are spaced out: "AB" becomes "A B", and "ABC" becomes "A B C" (a space
            // inserted at 2, then at 1). A one-character name gets a trailing space, and an empty
            // name makes Insert throw. Names of 4 or 5 characters go to name1_5 unchanged, 6 to 8
            // go to name6_8, and 9 and up go to name9_11.
            if (5 >= p_strWork.Length)
            {
                if (3 >= p_strWork.Length)
                {
                    switch (p_strWork.Length)
                    {
                        case 2:
                        default: p_strWork = p_strWork.Insert(1, " "); break;
                        case 3:
                            p_strWork = p_strWork.Insert(2, " "); 
                            p_strWork = p_strWork.Insert(1, " "); 
                            break;
                    }
                    ship.name1_5.text = p_strWork;
                }
                else ship.name1_5.text = p_strWork;
            }
            else if (8 >= model.Name.Length) ship.name6_8.text = p_strWork;
            else ship.name9_11.text = p_strWork;

            //星
            for (int i = 0; i < ship.stars.Length; i++)
            {
                // Rarity 3 turns on stars 0 to 2 and turns off the rest.
                ship.stars[i].SetActive(i < model.Rarity);
            }

			// エフェクト
			for(int i = 0; i < ship.shineEffects.Length; i++)
			{
				var go = ship.shineEffects[i];
				// Only the effect whose index equals the rarity is shown (rarity 5 shows
				// shineEffects[5]); null slots are skipped.
				if(go != null) go.SetActive(i == model.Rarity);
			}
		}

		#region Utility
		/// <summary>
		/// Keeps current rising once per turn even when the skip tap and NextShipMulti both call
		/// this; SetMultiLoop clears isCountUp after each Next.
		/// </summary>
		private void CountUpLoop()
		{
			// カウントアップしてなかったら
			if(!isCountUp)
			{
				// カウントアップされていない時のみカウントアップ
				current++;
			}
			// カウントアップされた状態にする
			isCountUp = true;
		}

        /// <summary>
        /// 取得演出開始音再生
        /// </summary>
        /// <param name="rarity"></param>
        private void SetGetSound(int rarity)
        {
            // The jingle plays endSoundTime after the call and is chosen by RareHit: rarity 5 gets
            // rareHit, rarity 4 gets normal.
            this.DelayTime(param.endSoundTime)
                .Subscribe(__ =>
                {
                    if (RareHit <= rarity)
                        SoundManager.Instance.PlayJingle(sound.rareHit);
                    else SoundManager.Instance.PlayJingle(sound.normal);
                });
        }

        #endregion
    }
}
