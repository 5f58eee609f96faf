/*
 * Runs the TreeStage scene. Loading completes only when both the tree model and its selected entry
 * are loaded; otherwise a critical mismatch error is shown. The selected entry is then handed to
 * the presenter, whose callback signals completion.
 */
using UnityEngine;
using VELBEVEX.Text;

namespace Marine.Menu.Tree
{
	public class TreeStageManager : MenuSceneBase
	{
		public override string SceneName
		{
			get{ return "TreeStage";}
		}
		[SerializeField]
		private TreeStagePresenter presenter;
		
		protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			if(SingletonClass<TreeModel>.Instance.IsLoaded && SingletonClass<TreeModel>.Instance.SelectedCountryModel.SelectedPartsModel.IsLoaded)
			{
				loadCompletedEvent();
			}
			else
			{
				PopupWindowManager.ErrorCritical(TextManager.Get(VELBEVEX.Text.Error.MismatchDataError));
			}
		}

		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			var treePartsModel = SingletonClass<TreeModel>.Instance.SelectedCountryModel.SelectedPartsModel;
			// Completion is left to the presenter, so the scene finishes loading only once the
			// presenter calls back.
			presenter.OnInitialize(treePartsModel, () => loadCompletedEvent());
		}

		protected override void OnLoadCompleted()
		{
			presenter.OnLoadCompleted ();
		}

		protected override void OnChangeHeader()
		{
			SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(
				TextManager.Get(HeaderTitle.StageArea), false);
		}
	}
}
