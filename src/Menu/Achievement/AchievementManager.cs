/*
 * Runs the achievement menu scene with three tabs, each backed by its own MissionPresenter.
 * OnAwake creates the tabs. OnInitialize loads the shared AchievementModel and, once loading
 * succeeds, wires the presenters, the badges and the receive-all button before reporting the scene
 * as loaded. Collecting all rewards refreshes every list and shows a receive popup. Closing that
 * popup plays the level-up animation and result popup when the model flags a level-up, then
 * re-checks whether receive-all stays enabled.
 */
using UnityEngine;
using VELBEVEX;
using UniRx;
using UniRx.Triggers;
using System;
using VELBEVEX.Network;
using VELBEVEX.Text;

namespace Marine.Menu.Achievement {
	public class AchievementManager : MenuSceneBase {

		[SerializeField]
		private MissionPresenter achievementPresenter;

		[SerializeField]
		private MissionPresenter taskPresenter;

		[SerializeField]
		private MissionPresenter specialTaskPresenter;

		[SerializeField]
		private TabManager tabManager;

		[SerializeField]
		private CommonButton allReceiveButton;

		// 実績報酬受取りポップアップPrefab
		[SerializeField]
		private AchievementReceivePopupPresenter receivePopupPrefab;

		[SerializeField]
		private AchievementLevelupPopupPresenter levelupResultPopupPrefab;

		[SerializeField]
		private Animator levelupPopupAnime;

		public override string SceneName {
			get { return "Achievement"; }
		}

		protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent) {
			// Tab indices 0, 1 and 2 must match those used in SetBadgeInfo for achievements, tasks
			// and special tasks.
			tabManager.CreateNormalTab(0, VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Achievement.AchievementTab));
			tabManager.CreateNormalTab(1, VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Achievement.TaskTab));
			tabManager.CreateNormalTab(2, VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Achievement.SpecialTaskTab));

			loadCompletedEvent();
		}

		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent) {

			SingletonClass<AchievementModel>.Instance.Load(() => {

				// One callback is shared by all three presenters; it checks for a pending level-up
				// and updates the receive-all button.
				Action initEvent = () => {
					OnOpenLevelupResult();
					CheckCanReceiveAll();
				};

				achievementPresenter.OnInitialize(initEvent);
				taskPresenter.OnInitialize(initEvent);
				specialTaskPresenter.OnInitialize(initEvent);

				// The callback refreshes the presenter handed to it before calling completed.
				tabManager.OnStart<MissionPresenter>(0, (num, presenter, completed) => {
					presenter.OnRefresh();
					completed();
				});

				SetBadgeInfo();
				CheckCanReceiveAll();

				allReceiveButton.OnClickAsObservable().Subscribe(_ => {
					// IsReceiveAll is checked again on each click; when nothing can be collected,
					// an error popup is shown instead.
					if (SingletonClass<AchievementModel>.Instance.IsReceiveAll) {
						AllReceiveReward();
					} else {
						PopupWindowManager.Open(
							VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Achievement.ReceiveAllErrorTitle),
							VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Achievement.ReceiveAllErrorMessage),
							null,
							false
						);
					}
				});

				loadCompletedEvent();
			}, (ex) => {
				// A failed load shows a network error popup with errorEvent as its callback, and
				// loadCompletedEvent is not called.
				PopupWindowManager.NetworkError(
					ex.Message,
					() => errorEvent()
				);
			});
		}

		protected override void OnChangeHeader() {
			SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.HeaderTitle.Achievement), false);
		}

		/// <summary>
		/// 報酬の一括受け取りをします。
		/// </summary>
		private void AllReceiveReward() {
			// Every list is refreshed after the rewards are granted and before the receive popup
			// opens.
			SingletonClass<AchievementModel>.Instance.ReceiveRewardAll((itemModels) => {
				achievementPresenter.OnRefresh();
				taskPresenter.OnRefresh();
				specialTaskPresenter.OnRefresh();

				var receivePopup = Instantiate(receivePopupPrefab);
				// The popup copy is destroyed in the close callback, so each collection
				// instantiates a fresh popup from the prefab.
				var popup = PopupWindowManager.Open(receivePopup, () => {
					Destroy(receivePopup.gameObject);
				});

				receivePopup.Init(itemModels, () => {
					popup.Close();
					// The level-up check runs only after the reward popup is closed, so the two
					// popups are not shown together.
					OnOpenLevelupResult();
					CheckCanReceiveAll();
				});
			}, (ex) => {
				PopupWindowManager.NetworkError(ex.Message, null);
			});
		}

		private void OnOpenLevelupResult() {
			// The analytics event is sent before the animation plays. The result popup is created
			// only when the animator's EndAsObservable fires, and the animation object is hidden
			// at that point.
			if(SingletonClass<AchievementModel>.Instance.LevelupInfo.IsOpenPopup) {
				AdjustManager.Instance.TrackPlayerLevelEvent(
					SingletonClass<AchievementModel>.Instance.LevelupInfo.AfterLevel);
				levelupPopupAnime.gameObject.SetActive(true);
				levelupPopupAnime.EndAsObservable(null, 0).Subscribe(_ => {
					levelupPopupAnime.gameObject.SetActive(false);
					var levelupPopup = Instantiate(levelupResultPopupPrefab);
					var popup = PopupWindowManager.Open(levelupPopup, () => {
						Destroy(levelupPopup.gameObject);
					});

					levelupPopup.Init(() => {
						popup.Close();
					});
				});
			}
		}

		private void CheckCanReceiveAll() {
			// Re-run after each presenter init event and after each collection, so the button
			// follows IsReceiveAll.
			allReceiveButton.Enable = SingletonClass<AchievementModel>.Instance.IsReceiveAll;
		}

		private void SetBadgeInfo() {

			// Each clear count drives the badge of its own tab, and a count of 0 hides the badge.
			// AddTo ties each subscription to this component's lifetime.
			SingletonClass<AchievementModel>.Instance.AchievementClearNum
			.Subscribe(num => {
				tabManager.SetBadge(0, num > 0);
				tabManager.SetBadgeNum(0, num);
			}).AddTo(this);

			SingletonClass<AchievementModel>.Instance.TaskClearNum
			.Subscribe(num => {
				tabManager.SetBadge(1, num > 0);
				tabManager.SetBadgeNum(1, num);
			}).AddTo(this);

			SingletonClass<AchievementModel>.Instance.SpecialTaskClearNum
			.Subscribe(num => {
				tabManager.SetBadge(2, num > 0);
				tabManager.SetBadgeNum(2, num);
			}).AddTo(this);
		}
	}
}
