/*
 * Builds one country tab per released town, skipping the home port's own town, and passes tab
 * selection and the tab manager's country-change stream through to callers. Each tab gets
 * OnRelease, which destroys this presenter's whole GameObject when the tab invokes it.
 */
using System;
using UniRx;
using UnityEngine;

namespace Marine.Menu.Home.Port.Employment
{
    public class EmploymentTabPresenter : MonoBehaviour
    {
        [SerializeField]
        CountryTab tabBase = null;

        [SerializeField]
        CountryTabManager tabManager = null;

        public IObservable<int> OnCountryChangeAsObservable
        {
            get { return tabManager.OnCountryChangeAsObservable; }
        }

        public void OnInitialize()
        {
            foreach (var country in SingletonClass<EmploymentModel>.Instance.ReleasedTownIds)
            {
                if (country == HomePortModel.TownId)
                {
                    continue;
                }

                var newTab = Instantiate(tabBase);
                newTab.SetData(country, OnRelease);
                tabManager.AddTab(newTab);
            }
        }

        public void SetTabIndex(int countryId)
        {
            // countryId is passed straight through as the manager's argument; no mapping from town
            // id to tab position happens here.
            tabManager.SetTabIndex(countryId);
        }

        void OnRelease()
        {
            Destroy(gameObject);
        }
    }
}
