/*
 * Binds one stage model to a scroll-list button. Initialize puts it at its parent's origin with
 * unit scale, fills the view with the name and challenge counts, and picks the active, cleared or
 * completed look. It then applies boss styling and rank stars. Awake caches the view and state
 * components, so Initialize depends on Awake having run.
 */
using System;
using UniRx;
using UnityEngine;

namespace Marine.Menu.Tree
{
	public class TreeStageButton : ScrollItemBase
	{
		[SerializeField]
		private Stage.RankStar rankStar;
		[SerializeField]
		private RectTransform rect;
		public RectTransform Rect{ get { return rect; } }

		private TreeStageButtonView view;
		private Stage.ButtonActiveState buttonActiveState;
		private TreeStageModel currentModel;

		public TreeStageModel Get
		{
			get
			{
				return currentModel;
			}
		}
		
		private void Awake()
		{
			view = GetComponent<TreeStageButtonView>();
			buttonActiveState = GetComponent<Stage.ButtonActiveState>();
		}

		public void Initialize(TreeStageModel model)
		{
			currentModel = model;
			transform.localScale = Vector3.one;
			transform.localPosition = Vector3.zero;
			transform.localEulerAngles = Vector3.zero;
			view.SetData(currentModel.StageName, currentModel.RestChallengeCount, currentModel.MaxChallengeCount);
			
			switch(currentModel.State)
			{
			case Sally.StageState.NotCleared:
				buttonActiveState.Active();
				break;
				
			case Sally.StageState.Cleared:
				buttonActiveState.Cleared();
				break;
				
			case Sally.StageState.Completed:
				buttonActiveState.Completed();
				break;
			}
			
			if(model.IsBoss)
			{
				view.SetBoss();
			}

			rankStar.SetRankStar(currentModel.IsQuotas);
		}
		
		public override void ResetFocus()
		{
			view.SetFocus(false);
		}
		
		public override void SetFocus(bool focus)
		{
			view.SetFocus(focus);
		}
		
		/// <summary>
		/// Each call adds another click subscription; a click reports the stage id before it turns
		/// on the focus outline.
		/// </summary>
		public override void SetObserver(Action<int> onClickEvent)
		{
			Button.OnClickAsObservable()
				.Subscribe(x =>
				{
					onClickEvent(currentModel.StageId);
					view.SetFocus(true);
				});
		}
	}
}
