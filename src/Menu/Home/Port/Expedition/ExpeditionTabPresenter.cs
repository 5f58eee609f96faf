/*
 * Builds one country tab per entry of the expedition group dictionary by cloning tabBase, and adds
 * each tab to the tab manager. Each tab's badge is set from HasExpeditedArea when the tab is
 * created, and then rechecked at most once a second. Country changes are passed on from the tab
 * manager.
 */
using UnityEngine;
using VELBEVEX.Text;
using UniRx;
using UniRx.Triggers;
using System;

namespace Marine.Menu.Home.Port.Expedition
{
	public class ExpeditionTabPresenter : MonoBehaviour
	{
		[SerializeField]
		private CountryTab tabBase = null;

		[SerializeField]
		private CountryTabManager tabManager = null;

		public IObservable<int> OnCountryChangeAsObservable {
			get { return tabManager.OnCountryChangeAsObservable; }
		}

		public void OnInitialize()
		{
			foreach (var model in SingletonClass<ExpeditionModel>.Instance.ExpeditionGroupModelDict)
			{
				var id = model.Key;
				var tab = Instantiate(tabBase);
                // Ids below 20 are set up without the group name; other ids get the group's name
                // as well.
                if (id < 20)
                {
					// Every tab gets OnRelease, so a tab's release destroys this presenter's whole
					// object.
					tab.SetData(id, OnRelease);
                }
                else
                {
					tab.SetData(id, model.Value.GroupName, OnRelease);
                }
                if (SingletonClass<ExpeditionModel>.Instance.HasExpeditedArea(id))
                {
					tab.ShowBadge();
                }
                else
                {
					tab.HideBadge();
                }
                tabManager.AddTab(tab);
			}

			this.UpdateAsObservable()
				.ThrottleFirst(TimeSpan.FromSeconds(1))
				.Subscribe(_ =>
				{
                    // Polling every registered tab keeps the badges in step as expeditions start
                    // or finish.
                    foreach (var tab in tabManager.CountryTabList)
                    {
                        if (SingletonClass<ExpeditionModel>.Instance.HasExpeditedArea(tab.CountryId))
                        {
							tab.ShowBadge();
                        }
                        else
                        {
							tab.HideBadge();
                        }
                    }
				});
		}

		public void SetTabIndex(int countryId)
		{
			tabManager.SetTabIndex(countryId);
		}
		
		void OnRelease()
		{
			Destroy(gameObject);
		}
	}
}
