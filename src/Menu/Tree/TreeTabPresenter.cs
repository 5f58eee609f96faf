/*
 * Builds one country tab per id in TreeModel.CountryIds from a template tab and passes on the tab
 * manager's country change stream.
 */
using UnityEngine;

namespace Marine.Menu.Tree
{
    /// <summary>
    /// タブプレゼンター
    /// </summary>
    public class TreeTabPresenter : MonoBehaviour
    {
        [SerializeField]
        private CountryTab tabBase;

        [SerializeField]
        private CountryTabManager tabManager;
        
        public System.IObservable<int> OnCountryChangeAsObservable
        {
            get { return tabManager.OnCountryChangeAsObservable; }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void OnInitialize()
        {           
            // The selected country's Id goes to SetTabIndex before any tab is added; with no
            // selected country, the manager keeps its own index.
            if (SingletonClass<TreeModel>.Instance.SelectedCountryModel != null)
            {
                tabManager.SetTabIndex(SingletonClass<TreeModel>.Instance.SelectedCountryModel.Id);
            }

            foreach (var countryId in SingletonClass<TreeModel>.Instance.CountryIds)
            {
                var tab = Instantiate(tabBase);
                // Each tab receives OnRelease, which destroys this presenter's GameObject.
                tab.SetData(countryId,OnRelease);
                tabManager.AddTab(tab);
            }
        }

        void OnRelease()
        {
            Destroy(this.gameObject);
        }
    }
}
