/*
 * Plays the ship evolution cut-in and fills its result panel from the shared EnhanceModel
 * singleton. OnInitialize starts icon loads, and once the asset loader goes idle it fills the
 * stars, the before/after stats and the skill rows. OnStart then runs timers for the material
 * animations, the loop animation and skip input. The first click after skipWaitTime jumps the skip
 * states to their end and hides material and listed objects; a later click leaves via OnNextScene.
 * BGM fades out when the animation starts and fades back in on release.
 */
using System.Linq;

using UnityEngine;

using UniRx;
using UniRx.Triggers;
using UnityEngine.UI;

namespace Marine.Menu.Enhance.Anime
{
	/// <summary>
	/// [艦艇進化]専用のカットイン基底
	/// </summary>
	public class AnimeShipAwakening : CutAnimeBase
	{
		/// <summary>シーン名</summary>
		public override string SceneName { get { return "AnimeAwakening"; } }
		/// <summary>前シーン呼び出し名</summary>
		public override string ReturnSceneName { get { return "EnhanceShipSelect"; } }

		[SerializeField, Header("[デバッグ]")]
		private bool isDebugMode = false;
		[SerializeField, Header("[調整項目]"), Range(1, 5)]
		private int debugMaterialCount = 5;
		[SerializeField, Header("[強化する艦艇]")]
		private Image[] shipIcons;
		[SerializeField, Header("[素材情報]")]
		private Animator[] materialAnimes;
		[SerializeField]
		private string materialTriggerName;
		[SerializeField]
		private float materialAnimeTime;
		[SerializeField, Header("[ループアニメ]")]
		private Animator loopAnime;
		[SerializeField]
		private string loopTriggerName;
		[SerializeField]
		private float loopDelayTime;
		[SerializeField, Header("[スキップ時アニメ制御]")]
		private SkipState[] skipState;
		[SerializeField, Header("[スキップ時に消すオブジェクト]")]
		private GameObject[] skipDeleteObjects;
		[SerializeField, Header("レアリティ")]
		private GameObject[] starList;
		[SerializeField]
		private GameObject[] blankStarList;

		[SerializeField, Header("リザルト")]
		private Result result;

		/// <summary>素材数</summary>
		private int materialCount;

		/// <summary>スキップ開始待機</summary>
		private float skipWaitTime = 0.5f;

		/// <summary>
		/// Calls LoadIcon and LoadIconAnime here with null callbacks so loading starts early; the
		/// second LoadIconAnime call after loading finishes supplies the callback that assigns the
		/// sprite.
		/// </summary>
		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			var evoModel = SingletonClass<EnhanceModel>.Instance.ShipEvolutionModel;

			// The evolution model's material count decides how many entries of materialAnimes
			// OnStart activates, so it must not exceed that array's length.
			materialCount = evoModel.NeedMaterialList.Length;

			//スキル
			foreach (var addSkill in evoModel.SkillData)
			{
				addSkill.SkillModel.LoadIcon(gameObject, null);
			}
			ShipModel selectModel = SingletonClass<EnhanceModel>.Instance.SelectedShipModel;
			selectModel.LoadIconAnime(gameObject, null);
			//全ての画像とレアリティのロード完了後通知
			Observable.EveryUpdate().TakeWhile(x => VELBEVEX.AssetBundle.AssetLoader.IsLoading).Subscribe(
				(_) => { },
				() => {
					// Runs in the completion of an EveryUpdate stream cut off by TakeWhile, that
					// is, on the first frame the asset loader reports it is not loading.
					SetRarity();
					SetResult();
					// The same sprite goes to every Image in shipIcons.
					selectModel.LoadIconAnime(gameObject, (sp) =>
					{
						foreach (var image in shipIcons)
						{
							image.sprite = sp;
						}
					});
				});
			//Animationのロード完了後通知
			VELBEVEX.AssetBundle.AssetLoader.LoadCompletedAsObservable.Subscribe(_ => { loadCompletedEvent(); });
		}

		protected override void OnStart()
		{
			base.OnStart();

			//素材アニメ制御(開始タイミング調整して再生開始)
			this.DelayTime(materialAnimeTime).Subscribe((_) =>
			{
				// Only the first materialCount animators are shown and triggered; the rest stay as
				// they are in the scene.
				for (int i = 0; i < materialCount; i++)
				{
					materialAnimes[i].gameObject.SetActive(true);
					materialAnimes[i].SetTrigger(materialTriggerName);
				}
			});

			//(ベースアニメ開始に合わせて)ループアニメ開始
			this.DelayTime(loopDelayTime).Subscribe(
				(_) =>
				{
					// Its delay is counted from OnStart, like the material delay, so the two
					// timers run independently.
					loopAnime.SetTrigger(loopTriggerName);
				});

			//スキップ受付開始(ベースアニメ開始に合わせて)
			this.DelayTime(skipWaitTime)
				.Subscribe(
				_ =>
				{
					// Click listening starts only after skipWaitTime. SkipCount comes from the
					// base class and counts skips.
					Observable.Where(this.UpdateAsObservable(), _2 => Input.GetMouseButtonDown(0))
						.Subscribe(
						_1 =>
						{
							// The first click jumps to the end state; any later click calls
							// OnNextScene.
							if (SkipCount == 0)
							{
								++SkipCount;

								//スキップ時の状態に強制変更
								foreach (var state in skipState)
								{
									// A normalized time of 1 starts each listed state at its end,
									// so the animation shows its final pose at once.
									state.anime.Play(state.animeName, state.layer, 1f);
								}

								//素材アニメ制御を非表示にする
								foreach (var anime in materialAnimes)
								{
									anime.gameObject.SetActive(false);
								}
								//スキップ時に消すオブジェクトを非表示にする
								foreach (var obj in skipDeleteObjects)
								{
									obj.SetActive(false);
								}
							}
							else
							{
								OnNextScene();
							}
						});
				});
		}

		protected override void OnStartAnimation(CompletedDelegate completedEvent)
		{
			// Paired with OnRelease, which fades the BGM back in over the same duration.
			base.OnStartAnimation(completedEvent);

			//BGMのフェードアウト開始
			SingletonMonoBehaviour<VELBEVEX.Sound.SoundManager>.Instance.FadeOutBgm(1f);
		}

		protected override void OnRelease()
		{
			//BGMのフェードイン開始
			SingletonMonoBehaviour<VELBEVEX.Sound.SoundManager>.Instance.FadeInBgm(1f);
		}

		/// <summary>
		/// Reads the before and after evolution data and the added skills, and writes them into the
		/// serialized Result labels.
		/// </summary>
		private void SetResult()
		{
			Ship.ShipEvolutionModel model = SingletonClass<EnhanceModel>.Instance.ShipEvolutionModel;
			SetResultStatus(ref result.Before, model.Before);
			SetResultStatus(ref result.After, model.After);
			// The aircraft row appears only when the evolved ship's Aircraft value is non-zero.
			result.AircraftParent.SetActive(model.After.Aircraft != 0);

			// idx is the next free result row; only entries whose state is not None move it
			// forward.
			int idx = 0;

			EnhanceEvolutionModelBase.AddSkillData[] skillList = model.SkillData;
			//全スキル非表示
			foreach (var resultSkillData in result.SkillList)
			{
				// Hides every row first, so rows left unused by the loop stay hidden.
				resultSkillData.Parent.SetActive(false);
			}
			for (int i = 0; i < skillList.Length; i++)
			{
				var skillData = skillList[i];
				// The row is picked before idx advances, and a None entry reuses the current row.
				// Example with states AddSkill, None, AddSlot: row 0 gets AddSkill and idx becomes
				// 1, None hides row 1, then AddSlot fills row 1 and idx becomes 2.
				var resultSkillData = result.SkillList[idx];
				resultSkillData.Parent.SetActive(skillData.State != EnhanceEvolutionModelBase.AddSkillState.None);
				switch (skillData.State)
				{
					case EnhanceEvolutionModelBase.AddSkillState.None:
						break;
					case EnhanceEvolutionModelBase.AddSkillState.AddFlagSkill:
						++idx;
						resultSkillData.Type.text = "旗艦技";
						resultSkillData.Name.text = skillData.Name;
						resultSkillData.Status.text = "習得";

						skillData.SkillModel.LoadIcon(gameObject, (sp) => { resultSkillData.Icon.sprite = sp; });
						break;
					case EnhanceEvolutionModelBase.AddSkillState.EnhanceFlagSkill:
						++idx;
						resultSkillData.Type.text = "旗艦技";
						resultSkillData.Name.text = skillData.Name;
						resultSkillData.Status.text = "強化";

						skillData.SkillModel.LoadIcon(gameObject, (sp) => { resultSkillData.Icon.sprite = sp; });
						break;
					case EnhanceEvolutionModelBase.AddSkillState.AddSlot:
						++idx;
						resultSkillData.Type.text = "戦技";
						resultSkillData.Name.text = string.Empty;
						resultSkillData.Status.text = "戦技習得枠追加";
						// A slot addition has no skill, so its name is blank and its icon area is
						// hidden.
						resultSkillData.IconParent.SetActive(false);
						break;
					case EnhanceEvolutionModelBase.AddSkillState.AddSkill:
						++idx;
						resultSkillData.Type.text = "戦技";
						resultSkillData.Name.text = skillData.Name;
						resultSkillData.Status.text = "習得";

						skillData.SkillModel.LoadIcon(gameObject, (sp) => { resultSkillData.Icon.sprite = sp; });
						break;
				}

				// Stops once every result row is used, so extra skills are not shown.
				if (idx >= result.SkillList.Length)
				{
					break;
				}

			}
		}

		/// <summary>
		/// Copies six numeric values of one EvolutionData as text into the matching labels of one
		/// Status group.
		/// </summary>
		private void SetResultStatus(ref Result.Status status, EnhanceEvolutionModelBase.EvolutionData data)
		{
			status.MaxLevel.text = data.MaxLevel.ToString();
			status.Level.text = data.Level.ToString();
			status.Cost.text = data.Cost.ToString();
			status.CrewSlot.text = data.CrewSlot.ToString();
			status.PartsSlot.text = data.PartsSlot.ToString();
			status.Aircraft.text = data.Aircraft.ToString();
		}

		/// <summary>
		/// Shows or hides the filled and blank star objects using the evolved ship's Rarity and
		/// MaxRarity.
		/// </summary>
		private void SetRarity()
		{
			int rarity = SingletonClass<EnhanceModel>.Instance.ShipEvolutionModel.ShipAfter.Rarity;
			int maxRarity = SingletonClass<EnhanceModel>.Instance.ShipEvolutionModel.ShipAfter.MaxRarity;

			for (int i = 0; i < starList.Length; i++)
			{
				starList[i].SetActive(i + 1 < rarity);
			}
			for (int i = 0; i < blankStarList.Length; i++)
			{
				blankStarList[i].SetActive(rarity + i < maxRarity);
			}
		}


		/// <summary>
		/// Inspector layout of the result panel: a before and an after stats group, the skill rows
		/// SetResult fills in order, and the aircraft row's parent.
		/// </summary>
		[System.Serializable]
		public struct Result
		{
			public Status Before;
			public Status After;
			public SkillData[] SkillList;
			public GameObject AircraftParent;

			[System.Serializable]
			public struct SkillData
			{
				public GameObject Parent;
				public Text Type;
				public Text Name;
				public Text Status;
				public Image Icon;
				public GameObject IconParent;
			}

			[System.Serializable]
			public struct Status
			{
				public Text MaxLevel;
				public Text Level;
				public Text Cost;
				public Text CrewSlot;
				public Text PartsSlot;
				public Text Aircraft;
			}
		}
		
		/// <summary>
		/// One skip target: the Animator, the state name and the layer that Play receives when the
		/// skip jumps to the end.
		/// </summary>
		[System.Serializable]
		public struct SkipState
		{
			public Animator anime;
			public string animeName;
			public int layer;
		}

	}
}
