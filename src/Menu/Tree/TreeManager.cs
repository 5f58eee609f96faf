/*
 * Runs the tree menu scene. It initializes the tab, footer and content presenters, and passes tab
 * country changes to the shared tree model. It turns a stage or movie selection on the selected
 * entry into the next scene: a locked popup, a loaded stage list followed by TreeStage, or an
 * unread scenario played in the adventure scene first. Both handlers read the selected entry from
 * the tree model at call time.
 */
using UnityEngine;
using Marine.Menu.Adventure;
using UniRx;
using VELBEVEX.Text;
using VELBEVEX.Network;

namespace Marine.Menu.Tree
{
	public class TreeManager : MenuSceneBase
	{
		public override string SceneName
		{
			get{ return "Tree";}
		}

		[SerializeField]
		private TreeContents contents;
		[SerializeField]
		private TreeTabPresenter tabPresenter;
		[SerializeField]
		private TreeFooterPresenter footerPresenter;
		[SerializeField]
		private NotConditionPopupPresenter nonConditionPopup;
		
		protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			//--- アドベンチャーから戻ってきたらロード済みになっているので完了とする
			if(SingletonClass<TreeModel>.Instance.IsLoaded)
			{
				loadCompletedEvent();
			}
		}

		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			tabPresenter.OnInitialize();
			footerPresenter.OnInitialize(OnSelectStage, OnSelectMovie);
			contents.OnInitialize(OnSelectStage);
			loadCompletedEvent();

			//--- 国の切替え
			tabPresenter.OnCountryChangeAsObservable
				.Subscribe(countryId =>
				{
					SingletonClass<TreeModel>.Instance.SelectCountryId(countryId);
				});
		}

		private void OnSelectStage()
		{
			var selectPartsModel = SingletonClass<TreeModel>.Instance.SelectedCountryModel.SelectedPartsModel;

			// Only the three states shown are handled; any other value does nothing.
			switch(selectPartsModel.State)
			{
			case TreeState.Locked:
				NotConditionPopupPresenter.Show(nonConditionPopup, selectPartsModel);
				break;

			case TreeState.NotCleared:
			case TreeState.Cleared:
				// A read entry goes straight to its stage list; TreeStage opens only after the
				// list loads, and a failed load stays on this scene.
				if(selectPartsModel.IsAlreadyRead)
				{
					selectPartsModel.LoadStageList(
						() =>
						{
							SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("TreeStage", null, null, false, TransitionType.Loading);
						},
						(ex) =>
						{
							// Only errors at ErrorLevel.Others get a network error popup from this
							// handler.
							if (ex.ErrorLevel == ErrorLevel.Others)
								PopupWindowManager.NetworkError(ex.Message, null);
						});
				}
				else if(selectPartsModel.HasScenario)
				{
					// An unread entry with a scenario plays it first: the adventure is set to
					// continue to TreeStage, and ReadScenario is passed as the scene-change
					// callback rather than called here.
					contents.FadeOut(() =>
					{
						SingletonClass<AdventureModel>.Instance.SetScenario(selectPartsModel.ScenarioId, NextTransitionType.TreeStage);
						
						SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("Adventure",
					                                                         (menu) => selectPartsModel.ReadScenario(),
					                                                         null, false, TransitionType.Loading);
					});
				}
				else
				{
					// An unread entry without a scenario is marked read only after its stage list
					// loads, so a failed load leaves it unread.
					selectPartsModel.LoadStageList(
						() =>
						{
							selectPartsModel.ReadScenario();
							SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("TreeStage", null, null, false, TransitionType.Loading);
						},
						(ex) =>
						{
							if (ex.ErrorLevel == ErrorLevel.Others)
								PopupWindowManager.NetworkError(ex.Message, null);
						});
				}
				break;
			}
		}

		private void OnSelectMovie()
		{
			var selectPartsModel = SingletonClass<TreeModel>.Instance.SelectedCountryModel.SelectedPartsModel;
			
			//--- 未解放
			if(selectPartsModel.State == TreeState.Locked)
			{
				NotConditionPopupPresenter.Show(nonConditionPopup, selectPartsModel);
			}
			else if(selectPartsModel.IsAlreadyRead)
			{
				// A read entry replays its scenario and comes back to this Tree scene; an unlocked
				// but unread entry does nothing here.
				contents.FadeOut(() =>
				{
					SingletonClass<AdventureModel>.Instance.SetScenario(selectPartsModel.ScenarioId, NextTransitionType.Tree);
					
					SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("Adventure", null, null, false, TransitionType.Loading);
				});
			}
		}

		protected override void OnTransitionAnimeCompleted()
		{
			// The contents' own completion step is handed to the Tree manual popup as its callback
			// instead of being run directly.
			PopupWindowManager.Manual(ManualType.Tree, () => contents.OnTransitionAnimeCompleted());
		}

		protected override void OnChangeHeader()
		{
			SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(
				TextManager.Get(HeaderTitle.Tree), false);
		}

		protected override void OnRelease()
		{
			contents.OnRelease();
		}
	}
}
