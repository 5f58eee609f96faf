/*
 * Drives a sort button that shows the current sort type and order, opens a filter popup on click,
 * and persists the chosen setting under a key. Init loads any saved setting for the key, falls
 * back to the passed default, and keeps that default so the button can show whether the current
 * setting differs from it. A choice made in the popup is saved, stored, shown and then handed to
 * the caller's callback. Every instance shares one static SortSettingsSaveData, loaded from JSON
 * on first use.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;
using VELBEVEX;

namespace Marine.Menu
{
    public class SortButtonStatus : MonoBehaviour
    {
        [SerializeField]
        private Text sortSetting = null;
        [SerializeField]
        private Button button = null;
        [SerializeField]
        private ListFilterPopupPresenterBase popup = null;
        [SerializeField]
        private Image buttonImage = null;
        [SerializeField]
        private Sprite[] buttonSprites = null;

        /// <summary>
        /// Shared by every instance and loaded once; later instances reuse it.
        /// </summary>
        private static SortSettingsSaveData saveData = null;

        private ListFilterPopupPresenterBase filterPopup = null;
        private ListFilterData filterData = new ListFilterData(SortType.ID, SortType.ID, SortingOrderType.Descending);
        /// <summary>
        /// Default passed to Init; current data is compared with it to choose the button's look.
        /// </summary>
        private ListFilterData initData;

        public Button Button { get { return this.button; } }

        public ListFilterData FilterData { get { return this.filterData; } }

        public void Init(string key,ListFilterData data,Action<ListFilterData> onChangeFilter,bool isFactory = false)
        {
            this.initData = data;

            // Saved values win over the passed default; the default is used only when nothing is
            // stored under the key.
            if(!GetSavedData(key,ref this.filterData))
            {
                this.filterData = data;
            }

            SetFilterData(key,this.filterData);

            this.popup.FactoryMode = isFactory;

            this.button.OnClickAsObservableWithTime()
                .Subscribe(_ => {

                    // The popup returned by Show is kept and passed into the next Show call.
                    this.filterPopup = ListFilterPopupPresenterBase.Show(this.filterPopup, this.popup, this.filterData, this.initData, x => {

                        // The choice is written to storage, kept as current data and redrawn
                        // before onChangeFilter hears of it.
                        saveData.Update(key, x);
                        this.filterData = x;
                        SetFilterData(key, x);

                        onChangeFilter(x);
                    });
                });
        }

        private void SetFilterData(string key,ListFilterData data)
        {
            string sortOrderText = ListFilterPopupPresenterBase.GetSortOrderName(data.sortOrder);
            string sortTypeText = ListFilterPopupPresenterBase.GetSortTypeName(data.sortTypeMain);
            // The label is the main sort type, a slash, then the order; the sub sort type is not
            // shown.
            this.sortSetting.text = string.Format("{0}/{1}", sortTypeText, sortOrderText);

            CheckInitializeParam(key,data);
        }

        public void CheckInitializeParam(string key, ListFilterData data)
        {
           bool isInitialize = false;
            // Compared with the default given to Init, not with the saved setting.
            isInitialize = data.Equals(this.initData);

            // Sprite 0 with white text means the default is in use, sprite 1 with green text means
            // it was changed, so buttonSprites needs at least two entries.
            this.buttonImage.sprite = this.buttonSprites[isInitialize ? 0 : 1];

            this.sortSetting.color = isInitialize ? Color.white : Color.green;
        }

        private bool GetSavedData(string name,ref ListFilterData data)
        {
            if(saveData == null)
            {
                // The first call from any instance loads the JSON; the key plays no part in that
                // load.
                saveData = JsonSaveData<SortSettingsSaveData>.Load();
            }

            var saveSettings = saveData.Get(name);

            // Only the order and the two sort types are copied; returning false leaves data
            // untouched so Init can apply its default.
            if(saveSettings != null)
            {
                data.sortOrder = saveSettings.sortOrder;
                data.sortTypeMain = saveSettings.sortTypeMain;
                data.sortTypeSub = saveSettings.sortTypeSub;
            }

            return saveSettings != null;
        }
    }
}
