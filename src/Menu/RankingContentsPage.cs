/*
 * Generic base for one ranking page that holds a scroll list of items of type T. Subclasses
 * override the empty hooks to build items from point or ranking reward models and to reload the
 * page.
 */
namespace Marine.Menu
{
	using System;
	using UnityEngine;
	using UnityEngine.UI;
	using VELBEVEX.Text;
	using UniRx;
	using VELBEVEX.Text;

	public class RankingContentsPage<T> : MonoBehaviour where T : ScrollItemBase
	{
		[SerializeField]
		private RankingContentsPageView view;

		protected RankingContentsPageView View { get { return view; } }

		[SerializeField]
		protected T buttonPrefab;

		protected ScrollAssistant<T> scroll = new ScrollAssistant<T>();

		protected int currentTabIndex = 0;

		public virtual void OnInitialize()
		{
		}

		public virtual void OnLoadCompleted()
		{
		}

		public virtual void CreateItems(Marine.Menu.PvP.PvPPointRewardModel.RewardModel[] models)
		{
		}

		public virtual void CreateItems(Marine.Menu.PvP.PvPRankingRewardModel.RewardModel[] models)
		{
		}

		public virtual void Reload(CompletedDelegate completedEvent)
		{

		}

		protected void ChangePage(int page, Action completedEvent)
		{
			// The index is stored before Reload runs, so an override reads the new page.
			currentTabIndex = page;

			Reload(() => { completedEvent.Invoke(); });
		}

		protected void ResetDisp()
		{
			// Clears the focus of every item in the scroll list and re-enables each one.
			scroll.ForLoop((item, index) => {
				item.ResetFocus();
				item.SetEnable(true);
			});
		}

		private void OnDestroy()
		{
			// Empties the scroll list when the page object is destroyed.
			scroll.Clear();
		}
	}
}
