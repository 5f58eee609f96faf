/*
 * Plays the ship overlimit cut-in. OnInitialize clones one material animator per selected
 * material, assigns their icons and fills the result numbers. OnStart sets the end state from
 * isSucceeded, staggers the material clones by materialAnimeStartTimes, and then runs the judge
 * and loop triggers after the last used start time. The judge step also runs AnimeGuage, which
 * fills the overlimit gauge over gauge.time while playing effects and a sound effect. Skip input
 * works as in the evolution cut-in, and a skip also stops the gauge sound.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using UniRx;
using UniRx.Triggers;
using UnityEngine.UI;

namespace Marine.Menu.Enhance.Anime
{
	/// <summary>
	/// [艦艇限界突破]専用のカットイン基底
	/// </summary>
	public class AnimeShipOverlimit : CutAnimeBase
	{

		/// <summary>シーン名</summary>
		public override string SceneName { get { return "AnimeShipOverlimit"; } }
		/// <summary>前シーン呼び出し名</summary>
		public override string ReturnSceneName
		{
			// Goes back to ship selection once the ship has reached its overlimit maximum;
			// otherwise it returns to the overlimit screen.
			get {
				if (SingletonClass<EnhanceModel>.Instance.SelectedShipModel.IsOverlimitMax)
				{
					return "EnhanceShipSelect";
				}
				else
				{
					return "EnhanceShipOverLimit";
				}
			}
		}
		[SerializeField, Header("[デバッグ]")]
		private bool isDebugMode = false; 
		[SerializeField, Header("[メインアニメ]")]
		private Animator mainAnime;
		[SerializeField, Header("[調整項目]")]
		private bool debugIsSucceeded = true;
		[SerializeField, Range(1, 10)]
		private int debugMaterialCount = 5;

		[SerializeField, Header("[強化する艦艇]")]
		private Image[] shipIcons;
		[SerializeField, Header("[素材情報]")]
		private Animator materialAnimeBase;

		[SerializeField]
		private string materialTriggerName;
		[SerializeField]
		private Transform materialTarget;
		/// <summary>
		/// Per-clone start delays: clone i uses entry i, and clones beyond the array's length are
		/// never activated.
		/// </summary>
		[SerializeField]
		private float[] materialAnimeStartTimes;

		[SerializeField, Header("[判定アニメ定義]")]
		private string judgeTriggerName;
		[SerializeField]
		private float judgeDelayTime;

		[SerializeField, Header("[ループアニメ定義]")]
		private string loopTriggerName;
		[SerializeField]
		private float loopSuccessDelayTime;
		[SerializeField]
		private float loopFailedDelayTime;

		[SerializeField, Header("[リザルト]")]
		private ResultStatus result;
		[SerializeField]
		private ResultStatusPlus resultPlus;

		[System.Serializable]
		private struct ResultStatus
		{
			public Text OverlimitNum;
			public Text Hp;
			public Text FirePower;
			public Text Torpedo;
			public Text Armor;
			public Text Speed;
			public Text Accuracy;
			public Text AntiAircraft;
			public Text AntiSubmarine;
			public Text Scout;
		}
		[System.Serializable]
		private struct ResultStatusPlus
		{
			public HighLowNumber OverlimitNum;
			public HighLowNumber Hp;
			public HighLowNumber FirePower;
			public HighLowNumber Torpedo;
			public HighLowNumber Armor;
			public HighLowNumber Speed;
			public HighLowNumber Accuracy;
			public HighLowNumber AntiAircraft;
			public HighLowNumber AntiSubmarine;
			public HighLowNumber Scout;
		}

		[SerializeField, Header("[スキップ]")]
		private Animator skipAnime;
		[SerializeField]
		private string skipAnimeState;
		[SerializeField, Header("[スキップ時に消すオブジェクト]")]
		private GameObject[] skipDeleteObjects;

		[System.Serializable]
		private struct Gauge
		{
			public GameObject Parent;
			public Image Image;
			public Animator Anime;
			public string startTrigger;
			public string endTrigger;
			public float time;
			public ParticleSystem upEffect;
			public GameObject gaugeEffect;
		}
		[SerializeField]
		private Gauge gauge;

		[SerializeField,Header("[サウンド]")]
		private VELBEVEX.Sound.SoundData gaugeSoundData;

		private bool isSucceeded;
		/// <summary>素材数</summary>
		private int materialCount;

		/// <summary>スキップ開始待機</summary>
		private float skipWaitTime = 0.5f;

		/// <summary>
		/// Clones created in OnInitialize, in material order; OnStart and the skip handler both use
		/// this list.
		/// </summary>
		private List<Animator> materialAnimeList = new List<Animator>();

		/// <summary>
		/// Set when AnimeGuage starts the gauge sound and stays null until then, which is why the
		/// skip handler checks it.
		/// </summary>
		private AudioSource gaugeSound;

		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			// isSucceeded is set to true here, so OnStart always picks the Success end state.
			isSucceeded = true;
			materialCount = SingletonClass<EnhanceModel>.Instance.MaterialList.Count;
			var model = SingletonClass<EnhanceModel>.Instance.ShipOverLimitModel;

			//素材情報を生成
			for (int i = 0; i < materialCount; ++i)
			{
				//素材の数だけアニメを生成
				var clone = Instantiate(materialAnimeBase, materialTarget, false);
				// Clones start hidden under materialTarget; OnStart activates each one at its own
				// delay.
				clone.gameObject.SetActive(false);
				materialAnimeList.Add(clone);

				// Materials past MaterialImageList's count keep the template's images.
				if (i < model.MaterialImageList.Count)
				{
					//対応したモデルを設定しアイコンを取得
					var materialModel = model.MaterialImageList[i];
					materialModel.LoadIconAnime(gameObject, (sp) =>
					{
						// Only child Images whose name contains ShipIcon receive the material's
						// sprite.
						var images = clone.transform.GetComponentsInChildren<Image>().Where(x => x.name.IndexOf(@"ShipIcon") != -1).ToArray();
						foreach (var image in images)
						{
							image.sprite = sp;
						}
					});
				}
			}

			SetResult();
			ShipModel selectModel = SingletonClass<EnhanceModel>.Instance.SelectedShipModel;
			selectModel.LoadIconAnime(gameObject, (sp) =>
			{
				foreach (var image in shipIcons)
				{
					image.sprite = sp;
				}
			});
			//Animationのロード完了後通知
			VELBEVEX.AssetBundle.AssetLoader.LoadCompletedAsObservable.Subscribe(_ => { loadCompletedEvent(); });
		}
		protected override void OnStart()
		{
			base.OnStart();

			//終了ステートのアニメを成功か失敗かによって制御
			EndStateName = isSucceeded ? "Success" : "Failed";
			// The Animator parameter name is used exactly as written.
			mainAnime.SetBool("IsSucceess", isSucceeded);


			//素材アニメ制御(開始タイミング調整して再生開始)
			for (int i = 0; i < materialAnimeList.Count; ++i)
			{
				int idx = i;
				// idx is copied for each iteration so every delayed lambda uses its own clone.
				if (idx < materialAnimeStartTimes.Length)
				{
					this.DelayTime(materialAnimeStartTimes[idx]).Subscribe(
						(_) =>
						{
							materialAnimeList[idx].gameObject.SetActive(true);
							materialAnimeList[idx].SetTrigger(materialTriggerName);
						});
				}
			}

			//判定アニメ開始
			this.DelayTime(materialAnimeStartTimes[Mathf.Min(materialCount, materialAnimeStartTimes.Length) - 1] + judgeDelayTime).Subscribe(
				(_) =>
				{
					// Fires at the last used start time plus judgeDelayTime. With start times 0.2,
					// 0.4 and 0.6 and five materials, the index is min(5,3)-1=2, so the delay is
					// 0.6 plus judgeDelayTime. This index needs at least one material and one
					// start time.
					mainAnime.SetTrigger(judgeTriggerName);
					AnimeGuage(() => { });
				});
			//ループアニメの開始
			float loopTime = isSucceeded ? loopSuccessDelayTime : loopFailedDelayTime;
			// Uses the same last start time as the judge trigger, plus the success or failure loop
			// delay.
			this.DelayTime(materialAnimeStartTimes[Mathf.Min(materialCount, materialAnimeStartTimes.Length) - 1] + loopTime).Subscribe(
				(_) =>
				{
					mainAnime.SetTrigger(loopTriggerName);
				});

			//スキップ受付開始(ベースアニメ開始に合わせて)
			this.DelayTime(skipWaitTime)
				.Subscribe(
				_ =>
				{
					//SE中にクリックされたらSEを止める
					Observable.Where(this.UpdateAsObservable(), _2 => Input.GetMouseButtonDown(0))
						.Take(2)
						.Subscribe(
						_1 =>
						{
							// Take(2) limits handling to two clicks: the first jumps to the end
							// state, and the second calls OnNextScene.
							if (SkipCount == 0)
							{
								// Jumps skipAnimeState to its end on layer 0 and Loop_Success to
								// its end on layer 1, then hides the listed objects and every
								// material clone.
								++SkipCount;

								//スキップ時の状態に強制変更
								skipAnime.Play(skipAnimeState, 0, 1f);

								//スキップ時に消すオブジェクトを非表示にする
								foreach (var obj in skipDeleteObjects)
								{
									obj.SetActive(false);
								}

								//強引にアニメを再生
								skipAnime.Play("Loop_Success", 1, 1f);
								//素材アニメ制御を非表示にする
								foreach (var anime in materialAnimeList)
								{
									anime.gameObject.SetActive(false);
								}

								//SE止める
								if (gaugeSound != null)
								{
									// The gauge sound exists only if the judge step has already
									// started AnimeGuage.
									gaugeSound.Stop();
								}
							}
							else
							{
								OnNextScene();
							}
						});
				});
		}

		/// <summary>
		/// 再生の街とカットイン開始時に呼ばれる
		/// </summary>
		/// <param name="completedEvent">開始終了通知デリゲイト</param>
		protected override void OnStartAnimation(CompletedDelegate completedEvent) {
			base.OnStartAnimation(completedEvent);
			//BGMのフェードアウト開始
			SingletonMonoBehaviour<VELBEVEX.Sound.SoundManager>.Instance.FadeOutBgm(1f);
		}

		/// <summary>
		/// シーン無にされる場合の処理
		/// </summary>
		protected override void OnRelease()
		{
			//BGMのフェードイン開始
			SingletonMonoBehaviour<VELBEVEX.Sound.SoundManager>.Instance.FadeInBgm(1f);
		}

		private void SetResult()
		{
			Ship.ShipOverLimitModel model = SingletonClass<EnhanceModel>.Instance.ShipOverLimitModel;
			StatusModel before = model.StatusBefore;
			StatusModel after = model.StatusAfter;

			// The main labels show the after values; the overlimit count uses AnimeOverlimitAfter.
			result.OverlimitNum.text	= model.AnimeOverlimitAfter.ToString();
			result.Hp.text				= after.Hp.ToString();
			result.FirePower.text		= after.FirePower.ToString();
			result.Torpedo.text			= after.Torpedo.ToString();
			result.Armor.text			= after.Armor.ToString();
			result.Speed.text			= after.Speed.ToString();
			result.Accuracy.text		= after.Accuracy.ToString();
			result.AntiAircraft.text	= after.AntiAircraft.ToString();
			result.AntiSubmarine.text	= after.AntiSubmarine.ToString();
			result.Scout.text			= after.Scout.ToString();

			// Each HighLowNumber receives the before value, the after value and the gain.
			SetResultPlus(model.AnimeOverlimitBefore,	model.AnimeOverlimitAfter,	resultPlus.OverlimitNum);
			SetResultPlus(before.Hp,					after.Hp,					resultPlus.Hp);
			SetResultPlus(before.FirePower,				after.FirePower,			resultPlus.FirePower);
			SetResultPlus(before.Torpedo,				after.Torpedo,				resultPlus.Torpedo);
			SetResultPlus(before.Armor,					after.Armor,				resultPlus.Armor);
			SetResultPlus(before.Speed,					after.Speed,				resultPlus.Speed);
			SetResultPlus(before.Accuracy,				after.Accuracy,				resultPlus.Accuracy);
			SetResultPlus(before.AntiAircraft,			after.AntiAircraft,			resultPlus.AntiAircraft);
			SetResultPlus(before.AntiSubmarine,			after.AntiSubmarine,		resultPlus.AntiSubmarine);
			SetResultPlus(before.Scout,					after.Scout,				resultPlus.Scout);
		}

		/// <summary>
		/// Gives the label its before value, then sets a plus-sign text and the after value.
		/// Example: before 120 and after 135 give "+15".
		/// </summary>
		public void SetResultPlus(int before, int after, HighLowNumber text) {
			int diff = after - before;
			text.InitNumber(before);
			text.SetText("+" + diff, after, HighLowNumber.BaseType.Black);
		}

		private void AnimeGuage(System.Action onCompleted) 
		{
			var model = SingletonClass<EnhanceModel>.Instance.ShipOverLimitModel;

			// The rest of the gauge run waits until gauge.Anime reports the end of startTrigger on
			// layer 0.
			gauge.Anime.SetTrigger(gauge.startTrigger);

			// The fill animates from the current overlimit experience to that value plus the
			// gained experience.
			int target = model.AnimeOverlimitExp + model.GetExp;
			int plusOverlimit = 0;
			// prevOverlimit starts at 0, so the first frame with a non-zero plusOverlimit plays
			// upEffect.
			int prevOverlimit = plusOverlimit;
			float time = 0f;


			gauge.Anime.EndAsObservable(gauge.startTrigger, 0).Subscribe(_ => 
			{
				var eff = gauge.gaugeEffect.GetComponentsInChildren<ParticleSystem>();
				foreach (var particle in eff)
				{
					particle.Play();
				}
				gaugeSound = SingletonMonoBehaviour<VELBEVEX.Sound.SoundManager>.Instance.PlaySe(gaugeSoundData);
				// The per-frame stream stops once the accumulated time reaches gauge.time, and its
				// completion then runs.
				this.UpdateAsObservable().TakeWhile(x => time < gauge.time)
					.Subscribe(
					__ =>
					{
						time += Time.deltaTime;
						// Linear interpolation of experience. With AnimeOverlimitExp 100, GetExp
						// 50 and gauge.time 2, one second in gives exp = 100 + 50 × 0.5 = 125.
						int exp = (int)(model.AnimeOverlimitExp + (target - model.AnimeOverlimitExp) * (time / gauge.time));
						// CalcOverlimitGauge returns the fill fraction and outputs plusOverlimit;
						// upEffect plays whenever plusOverlimit differs from the previous frame.
						float plus = model.CalcOverlimitGauge(exp, out plusOverlimit);
						gauge.Image.fillAmount = model.CalcOverlimitGauge(exp, out plusOverlimit);
						if (prevOverlimit != plusOverlimit)
						{
							gauge.upEffect.Play();
						}

						RectTransform rectTransform = gauge.Image.GetComponent<RectTransform>();
						// Moves the effect's x across the gauge rect in proportion to the fill
						// fraction, from xMin at 0 to xMax at 1.
						float move = rectTransform.rect.xMin + (rectTransform.rect.xMax - rectTransform.rect.xMin) * plus;
						Vector3 pos = gauge.gaugeEffect.transform.localPosition;
						pos.x = move;
						gauge.gaugeEffect.transform.localPosition = pos;

						prevOverlimit = plusOverlimit;
					}, () => {
						// The completion sets the fill for the exact target, since the last
						// frame's time may not land exactly on gauge.time.
						gaugeSound.Stop();
						gauge.Image.fillAmount = model.CalcOverlimitGauge(target, out plusOverlimit);
						if (prevOverlimit != plusOverlimit)
						{
							gauge.upEffect.Play();
						}

						var effOff = gauge.gaugeEffect.GetComponentsInChildren<ParticleSystem>();
						foreach(var particle in effOff)
						{
							particle.Stop();
						}
						// endTrigger is passed to Play as a state name and starts from its
						// beginning.
						gauge.Anime.Play(gauge.endTrigger, 0, 0f);
						onCompleted();
					});
			});
		}

	}
}
