/*
 * Drives the competition top screen. Initialize reads the story stamina model and the current
 * competition from CompetitionModelManager and pushes them into CompetitionTopView. It also
 * instantiates the contribution point number, the reward icons and the war report log under the
 * view's containers. OnLoadCompleted wires the OK button to load the stage, and if that load fails
 * it reloads the competition and rebuilds the screen with Remove followed by Initialize. Created
 * children are kept in fields and reused while set; Remove destroys them and clears the fields, so
 * the next build makes fresh ones.
 */
using UniRx;
using UnityEngine;
using VELBEVEX.Text;
using Marine.Menu.Popup;
using Marine.Menu.Sally;
using VELBEVEX.Network;

namespace Marine.Menu.Competition
{
	/// <summary>
	/// 攻城戦トップ画面の動きを制御する
	/// </summary>
	public class CompetitionTopPresenter : MonoBehaviour
	{
		[SerializeField] private CompetitionTopView view = null;
		[SerializeField] private StaminaRecoverPopupPresenter staminaRecoverPrefab = null;
		[SerializeField] private SelectStaminaTicketsPopupPresenter selectStaminaTicketsPopupPrefab = null;
		[SerializeField] private CompetitionRewardPopupPresenter competitionRewardPopupPrefab = null;

		[SerializeField] private CompetitionRewardIcon rewardPrefab = null;

		private DesignNumber totalNumber;
		private CompetitionRewardIcon competitionReward;
		private CompetitionRewardIcon[] winRewardList;

		[SerializeField] private CompetitionLog reportPrefab = null;
		private CompetitionLog report;

		[SerializeField] private DesignNumber designNumberPrefab = null;

		private StaminaModel staminaModel;


		/// <summary>
		/// When isFromBattle is true, the immediate result-popup check is skipped and left to a
		/// later OnTransitionAnimeCompleted call.
		/// </summary>
		public void Initialize(bool isFromBattle = false)
		{
			staminaModel = SingletonClass<GameModel>.Instance.PlayerModel.GetStaminaModel(StaminaType.Story);
			view.StaminaView.SetFuel(staminaModel);
			staminaModel.CurrentValueAsObservable.Subscribe(stamina => { }).AddTo(this);
			// The recover button opens the stamina popup while more recovery is possible; once
			// IsMaxRecovery is set, it only shows a message.
			view.StaminaView.RecoverButton.OnClickAsObservableWithTime().Subscribe(_ =>
			{
				if (!staminaModel.IsMaxRecovery)
				{
					ShowStaminaPopup(false);
				}
				else
				{
					PopupWindowManager.Open(TextManager.Get(VELBEVEX.Text.Sally.SupplyOil),
						TextManager.Get(VELBEVEX.Text.Sally.OverOil), null, false);
				}
			});

			SetData(SingletonClass<CompetitionModelManager>.Instance.Competition);
			// This runs after SetData, so it overrides the enable state that view.SetView chose:
			// OK works only while the stage is Open and RestHp is above zero. For example, an Open
			// stage that is not destroyed but has RestHp 0 is enabled by SetView and then disabled
			// here.
			view.OkButton.Enable = SingletonClass<CompetitionModelManager>.Instance.Competition.State ==
			                       CompetitionModel.StageState.Open &&
			                       SingletonClass<CompetitionModelManager>.Instance.Competition.RestHp > 0;
			CreateItem();
			
			if(!isFromBattle)
				OnTransitionAnimeCompleted();
		}

		public void OnLoadCompleted()
		{
			view.OkButton.Button().OnClickAsObservableWithTime().Subscribe(_ =>
			{
				SingletonClass<SallyModelManager>.Instance.ReleaseSallyInfo();
				// On success the scene changes to stage select. On error the competition is
				// reloaded and the screen rebuilt, and if that also fails the player is sent Home.
				SingletonClass<CompetitionModelManager>.Instance.LoadStage(() =>
					{
						SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("CompetitionStageSelect",
							null, null, false, TransitionType.Loading);
					},
					error =>
					{
						SingletonClass<CompetitionModelManager>.Instance.LoadCompetition(() =>
						{
							Remove();
							Initialize();
						}, er =>
						{
							SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("Home",
								null, null, false, TransitionType.Loading);
						});
					});
			});
		}

		public void OnTransitionAnimeCompleted()
		{
			var animetionTime = 0.0f;
			// With animetionTime at 0 the delay is zero seconds, and CheckPopup runs from the
			// delayed observable's callback.
			Observable.Return(Unit.Default).Delay(System.TimeSpan.FromSeconds(animetionTime))
				.Subscribe(_ =>
				{
					CheckPopup();
				});
		}

		public void CheckPopup()
		{
			if (SingletonClass<CompetitionModelManager>.Instance.Competition.IsShowResult)
			{
				CompetitionRewardPopupPresenter.Create(competitionRewardPopupPrefab,SingletonClass<CompetitionModelManager>.Instance.Competition);
				SingletonClass<CompetitionModelManager>.Instance.Competition.FinishResult();
			}
		}
		
		/// <summary>
		/// Viewに各データを設定する
		/// </summary>
		/// <param name="model">The model.</param>
		private void SetData(CompetitionModel model)
		{
			// The banner is hidden at once and fades in over 0.2 seconds when LoadBanner delivers
			// the texture.
			view.Banner.CrossFadeAlpha(0f, 0f, false);
			model.LoadBanner(tex =>
			{
				view.Banner.texture = tex;
				view.Banner.CrossFadeAlpha(1f, 0.2f, false);
			});
			
			view.SetView(model);
			view.SetTitle(model.StageName);
			// The countdown starts only for a stage that is not yet destroyed. When it completes,
			// sally info is released and the competition is reloaded with no-op callbacks.
			if (!SingletonClass<CompetitionModelManager>.Instance.Competition.IsDestroy)
			{
				view.RestTime.SetTime(model, () =>
				{
					SingletonClass<SallyModelManager>.Instance.ReleaseSallyInfo();
					SingletonClass<CompetitionModelManager>.Instance.LoadCompetition(() => { },
						error =>
						{
						});
				});
			}
			view.SetHp(model.RestHp, model.MaxHp);

			// Kept across rebuilds while set; Remove clears it so a new instance is created.
			totalNumber = totalNumber ?? Instantiate(designNumberPrefab, view.ContributionPointBase, false);
			totalNumber.Align = TextAnchor.UpperRight;
			totalNumber.SetNo(model.ContributionPoint);

			CreateReward(model);
		}

		/// <summary>
		/// スタミナ回復ポップアップ
		/// </summary>
		private void ShowStaminaPopup(bool isAutomatically = true)
		{
			var staminaModel = SingletonClass<GameModel>.Instance.PlayerModel.GetStaminaModel(StaminaType.Story);
			var smallPotion = SingletonClass<ItemManager>.Instance.GetItemModel(ItemType.Usable, 1);
			var largePotion = SingletonClass<ItemManager>.Instance.GetItemModel(ItemType.Usable, 2);
			var model = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.IngotTotal);
			// && binds tighter than ||, so this is true when either potion exists with a positive
			// quantity. In that case the ticket selection popup is used; otherwise the recover
			// popup gets the IngotTotal item.
			var hasItem = smallPotion != null && smallPotion.Quantity > 0 ||
				largePotion != null && largePotion.Quantity > 0;

			if (hasItem)
			{
				SelectStaminaTicketsPopupPresenter.Create(selectStaminaTicketsPopupPrefab,
					smallPotion,
					largePotion,staminaModel,isAutomatically);
			}
			else
			{
				StaminaRecoverPopupPresenter.Create(staminaRecoverPrefab, model, StaminaType.Story,isAutomatically);
			}
		}

		private void CreateReward(CompetitionModel model)
		{
			competitionReward = competitionReward ??
			                    Instantiate(rewardPrefab, view.ContributionRewardBase, false);
			competitionReward.Init(model.TotalContributionReward, true);
			
			var rewardList = model.DestroyRewardList;

			// One icon per destroy reward is instantiated under RewardBase on every call. IsGot is
			// set only when the stage is not Open, and then it takes the destroyed flag.
			winRewardList = new CompetitionRewardIcon[rewardList.Length];
			for (int i = 0; i < rewardList.Length; i++)
			{
				var killReward = Instantiate(rewardPrefab, view.RewardBase, false);
				killReward.Init(rewardList[i], true);
				killReward.SetQuantity(rewardList[i].Quantity);
				winRewardList[i] = killReward;
				if(model.State != CompetitionModel.StageState.Open)
					killReward.IsGot = model.IsDestroy;
			}
		}

		private void CreateItem()
		{
			var reports = SingletonClass<CompetitionModelManager>.Instance.Competition.WarReportList;
			report = report ?? Instantiate(reportPrefab, view.Scroll, false);
			report.Init(reports);
		}

		private void Remove()
		{
			if (winRewardList != null)
			{
				for (int i = 0; i < winRewardList.Length; i++)
				{
					Destroy(winRewardList[i].gameObject);
					winRewardList[i] = null;
				}

				winRewardList = null;
			}

			if (totalNumber != null)
			{
				Destroy(totalNumber.gameObject);
				totalNumber = null;
			}

			if (competitionReward != null)
			{
				Destroy(competitionReward.gameObject);
				competitionReward = null;
			}

			if (report != null)
			{
				Destroy(report.gameObject);
				report = null;
			}
		}

		private void OnDestroy()
		{
			Remove();
		}
	}
}
