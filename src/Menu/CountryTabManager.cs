/*
 * Lays out country tabs side by side and keeps one selected country id in a reactive property.
 * Whenever the selection changes, the tabs are restacked so the selected one draws on top. Each
 * added tab feeds its presses into that property, and the first tab added while the id is still 0
 * becomes the selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace Marine.Menu
{
    public class CountryTabManager : MonoBehaviour
    {
        [SerializeField]
        Transform contents;
        [SerializeField]
        float spacing = 222f;
        
        /// <summary>
        /// 0 stands for no selection, and AddTab relies on this to pick the first tab.
        /// </summary>
        ReactiveProperty<int> selectedCountryId = new ReactiveProperty<int>(0);
        List<CountryTab> countryTabList = new List<CountryTab>();

        public List<CountryTab> CountryTabList { get { return countryTabList; } }

        public System.IObservable<int> OnCountryChangeAsObservable { get { return selectedCountryId.AsObservable(); } }

        void Start()
        {
            selectedCountryId.Subscribe(c => { OnChangeTab(); });
        }

        /// <summary>
        /// 選択中の国を設定
        /// </summary>
        public void SetTabIndex(int selectCountryId)
        {
            selectedCountryId.Value = selectCountryId;
        }

        public void AddTab(CountryTab tab)
        {
            tab.transform.SetParent(contents, false);
            var rect = tab.transform as RectTransform;
            // Each tab is offset by spacing times its index; for example, with the default spacing
            // the third tab (index 2) sits at x 444.
            rect.anchoredPosition = new Vector2(spacing * countryTabList.Count, 0);
            tab.OnActiveAsObservable.Subscribe(c =>
            {
                selectedCountryId.Value = c;
            });
            countryTabList.Add(tab);

            if (selectedCountryId.Value == 0)
            {
                selectedCountryId.Value = tab.CountryId;
            }

            OnChangeTab();
        }

        public void OnChangeTab()
        {
            for(int i = 0; i < countryTabList.Count; i++)
            {
                // The condition contains an assignment: IsEnabled is set to whether the tab
                // matches the selection, and that same result picks the branch. The selected tab
                // is moved to the last sibling index so it renders above the rest. Other tabs get
                // indexes that fall as their position in the list rises.
                if (countryTabList[i].IsEnabled = countryTabList[i].CountryId == selectedCountryId.Value)
                {
                    countryTabList[i].transform.SetSiblingIndex(countryTabList.Count - 1);
                }
                else
                {
                    countryTabList[i].transform.SetSiblingIndex(countryTabList.Count - i - 1);
                }
            }
        }

        /// <summary>
        /// タブエリアのリセット
        /// </summary>
        public void Clear()
        {
            // Runs each tab's release callback before emptying the list. The selected id is left
            // unchanged.
            foreach (var countryTab in countryTabList)
            {
                countryTab.OnRelease();
            }

            countryTabList.Clear();
        }
    }
}
