/*
 * Base class for filter-and-sort popups. Init builds three rows of filter buttons (country, type,
 * rarity) plus sort-key and sort-order buttons, and each button edits temporaryData. OK copies
 * temporaryData into data and runs okAction. Show creates a new instance or reuses one and opens
 * it through PopupWindowManager. Each row's filter is an int bitmask in which bit n is set while
 * the row's entry n (counted from 1) is on; -1 (every bit set) lights the row's "all" button.
 * Subclasses supply the number of types, the type labels and which sort types to hide.
 */
using DG.Tweening;
using System;
using UniRx;
using UniRx.Async;
using UnityEngine;
using UnityEngine.UI;
using Marine;
using Marine.Menu;
using VELBEVEX.Text;

namespace Marine.Menu
{
    public abstract class ListFilterPopupPresenterBase : PopupPresenterBase
    {
        [SerializeField]
        private ListFilterPopupView view = default;

        [SerializeField]
        private Transform[] filterParents = default;

        [SerializeField]
        private Button[] filterAllButtons = default;

        [SerializeField]
        private SortingOrderData[] sortingOrderButtons = default;

        [SerializeField]
        private SortButton[] sortButtons = default;

        [SerializeField]
        private ListFilterButtonPresenter filterButtonPrefab = default;

        [SerializeField]
        private ListFilterButtonPresenter filterButtonNationPrefab = default;

        [SerializeField]
        private Sprite onSprite = default;

        [SerializeField]
        private Sprite offSprite = default;

        /// <summary>
        /// Serialized pair of a button and the SortType that clicking it selects.
        /// </summary>
        [Serializable]
        public struct SortButton
        {
            [SerializeField]
            private ListFilterButtonPresenter button;
            public ListFilterButtonPresenter Button { get { return this.button; } }

            [SerializeField]
            private SortType sortType;
            public SortType SortType { get { return this.sortType; } }
        }

        /// <summary>
        /// Show copies the prefab's value onto every instance it shows.
        /// </summary>
        public bool FactoryMode { get; set; }

        public class FilterButton
        {
            public ListFilterButtonPresenter[] buttons;
        }

        /// <summary>
        /// One entry per filter row: 0 country, 1 type, 2 rarity. This index is the same as the
        /// index into filters and filterAllButtons.
        /// </summary>
        private FilterButton[] filterButtons;

        /// <summary>
        /// The committed settings. OK writes into it and okEvent hands it to onCompleted.
        /// </summary>
        private ListFilterData data = new ListFilterData();

        /// <summary>
        /// The working copy that the buttons edit. StartPopup overwrites it from data, so edits
        /// made without OK are dropped when the popup is opened again.
        /// </summary>
        private ListFilterData temporaryData = new ListFilterData();

        private System.Action okAction;

        private System.Action closeAction;

        /// <summary>
        /// The number of rarity buttons. The rarity row is listed from highest to lowest.
        /// </summary>
        private const int MaxRarity = 6;

        public void Init(ListFilterData openData, ListFilterData initData, System.Action okEvent, System.Action closeEvent)
        {
            SetOpenData(openData, okEvent, closeEvent);


            // The main sort key that was committed before is kept as the secondary key. Example:
            // main was Level and the user picks Cost, so after OK main is Cost and sub is Level.
            view.OkButton.OnClickAsObservableWithTime().Subscribe(_ =>
            {
                var sort = this.data.sortTypeMain;
                this.data.SetData(this.temporaryData);
                this.data.sortTypeSub = sort;
                okAction.Invoke();
            });

            view.CloseButton.OnClickAsObservableWithTime().Subscribe(_ => closeAction.Invoke());

            view.ResetButton.OnClickAsObservableWithTime().Subscribe(_ => ResetSettings(initData));

            // The country row size comes from the master model, the type row size from the
            // subclass, and the rarity row is fixed at six.
            var maxCountry = SingletonClass<GameModel>.Instance.MasterModel.MaxCountry;
            var maxMyIconNum = GetTypeNum();
            var maxRarityNum = MaxRarity;

            // The order in which rows are created fixes the row index used for filters and
            // filterAllButtons.
            filterButtons = new FilterButton[3];
            filterButtons[0] = CreateFilterButton(maxCountry, FilterType.Country, filterButtonNationPrefab, filterParents[0], SetNationSprite);
            filterButtons[1] = CreateFilterButton(maxMyIconNum, FilterType.Type, filterButtonPrefab, filterParents[1], SetTypeName);
            filterButtons[2] = CreateFilterButton(maxRarityNum, FilterType.Rarity, filterButtonPrefab, filterParents[2], SetRarity);

            for (int i = 0; i < filterButtons.Length; i++)
            {
                // A local copy of the row index, so each closure captures its own row and not the
                // shared loop variable.
                var index = i;
                var temp = filterButtons[i];
                var allButton = filterAllButtons[i];

                for (int j = 0; j < temp.buttons.Length; j++)
                {
                    var b = temp.buttons[j];
                    // Button j controls bit j+1. In the rarity row the order is reversed: j=0 maps
                    // to bit 6 and j=5 to bit 1. This matches SetRarity, so each button controls
                    // the bit equal to the number of stars it shows.
                    var num = j + 1;
                    // For an int-backed enum, GetHashCode returns the numeric value, so this
                    // relies on FilterType.Rarity being 2.
                    if (i == FilterType.Rarity.GetHashCode())
                        num = (MaxRarity - num) + 1;
                    b.SetObserver(() =>
                    {
                        // Forcus has already been flipped by the click, so it is the button's new
                        // state.
                        if (b.Forcus)
                        {
                            AddFilterBit(ref temporaryData.filters[index], num);
                        }
                        else
                        {
                            SubFilterBit(ref temporaryData.filters[index], num);
                        }
                        // The row's "all" button shows on only while the whole mask equals -1, not
                        // merely when the bits of this row are set.
                        var forcus = temporaryData.filters[index] == -1;
                        allButton.image.sprite = forcus ? onSprite : offSprite;
                    });
                }
                allButton.OnClickAsObservableWithTime().Subscribe(_ =>
                {
                    // The "all" button's current state is read from its sprite. If it is on, bits
                    // 1..n are cleared; if it is off, they are set. No rarity reversal is needed
                    // because every bit in the range is touched.
                    var forcus = allButton.image.sprite == onSprite;
                    for (int j = 0; j < temp.buttons.Length; j++)
                    {
                        var num = j + 1;
                        if (forcus)
                        {
                            SubFilterBit(ref temporaryData.filters[index], num);
                        }
                        else
                        {
                            AddFilterBit(ref temporaryData.filters[index], num);
                        }
                    }
                    allButton.image.sprite = forcus ? offSprite : onSprite;

                    // UpdateDisp redraws the individual buttons and sets every "all" sprite again
                    // from mask == -1, which overrides the assignment just above.
                    UpdateDisp();
                });
            }

            // Sort buttons that the subclass ignores are hidden. The rest act as a radio group:
            // the clicked button toggles itself, then the loop focuses only the button matching
            // the new sortTypeMain, so clicking the selected button again leaves it on.
            foreach (var sb in sortButtons)
            {
                if (IgnoreSortType(sb.SortType))
                {
                    sb.Button.gameObject.SetActive(false);
                    continue;
                }
                sb.Button.Init(FilterType.Type, onSprite, offSprite);
                sb.Button.SetTypeName(GetSortTypeName(sb.SortType));
                sb.Button.SetObserver(() =>
                {
                    temporaryData.sortTypeMain = sb.SortType;
                    foreach (var s in sortButtons)
                    {
                        s.Button.SetFocus(s.SortType == temporaryData.sortTypeMain);
                    }
                });
            }
            // Sort-order buttons act as a radio group in the same way, keyed on
            // temporaryData.sortOrder.
            foreach (var so in sortingOrderButtons)
            {
                so.button.Init(FilterType.Type, onSprite, offSprite);
                so.button.SetTypeName(GetSortOrderName(so.type));
                so.button.SetObserver(() =>
                {
                    temporaryData.sortOrder = so.type;
                    foreach (var s in sortingOrderButtons)
                    {
                        s.button.SetFocus(s.type == temporaryData.sortOrder);
                    }
                });
            }

            // Starts from the open data.
            temporaryData.SetData(data);
            UpdateDisp();
        }

        /// <summary>
        /// Only the fields listed here are taken from openData. Because filters is an array, data
        /// shares the same array object as openData. sortTypeSub goes back to ID on every open.
        /// </summary>
        private void SetOpenData(ListFilterData openData, System.Action okEvent, System.Action closeEvent)
        {
            data.filters = openData.filters;
            data.sortTypeMain = openData.sortTypeMain;
            data.sortOrder = openData.sortOrder;
            data.sortTypeSub = SortType.ID;
            okAction = okEvent;
            closeAction = closeEvent;
        }

        /// <summary>
        /// Throws away uncommitted edits by copying the committed data again, then redraws.
        /// </summary>
        public void StartPopup()
        {
            temporaryData.SetData(data);
            UpdateDisp();
        }

        /// <summary>
        /// The number of buttons in the type row.
        /// </summary>
        protected abstract int GetTypeNum();

        /// <summary>
        /// Labels a type-row button. id counts from 1.
        /// </summary>
        protected abstract void SetTypeName(int id, ListFilterButtonPresenter button);

        /// <summary>
        /// Returning true hides the sort button for that type.
        /// </summary>
        protected abstract bool IgnoreSortType(SortType type);

        /// <summary>
        /// type is a bit index. Example: type 3 gives mask 0b1000; Add ORs it in and Sub ANDs in
        /// its complement.
        /// </summary>
        public void AddFilterBit(ref int filter, int type)
        {
            filter = filter | MakeFilterBit(type);
        }

        public void SubFilterBit(ref int filter, int type)
        {
            filter = filter & ~MakeFilterBit(type);
        }

        /// <summary>
        /// C# uses only the low five bits of an int shift count, so type 32 wraps around to bit 0.
        /// Useful values are 0 to 31.
        /// </summary>
        public static int MakeFilterBit(int type)
        {
            return 1 << type;
        }

        /// <summary>
        /// -1, the value the "all" buttons test for.
        /// </summary>
        public static int MakeFilterBitAll()
        {
            return ~0;
        }

        public bool IsOnBit(int filter, int type)
        {
            return ((filter & MakeFilterBit(type)) != 0) ? true : false;
        }

        /// <summary>
        /// initData itself becomes the working copy and ResetFilter changes it in place. Pressing
        /// OK later copies it into data.
        /// </summary>
        public void ResetSettings(ListFilterData initData)
        {
            temporaryData = initData;
            temporaryData.ResetFilter();
            UpdateDisp();
        }

        /// <summary>
        /// Uses the same bit numbering as Init, including the reversed rarity row. filterAllButtons
        /// is indexed into filters, so it must have no more entries than there are rows.
        /// </summary>
        public void UpdateDisp()
        {
            for (int i = 0; i < filterButtons.Length; i++)
            {
                var temp = filterButtons[i];
                for (int j = 0; j < temp.buttons.Length; j++)
                {
                    var b = temp.buttons[j];
                    var num = j + 1;
                    if (i == FilterType.Rarity.GetHashCode())
                        num = (MaxRarity - num) + 1;
                    b.SetFocus(IsOnBit(temporaryData.filters[i], num));
                }
            }
            for (int i = 0; i < filterAllButtons.Length; i++)
            {
                var forcus = temporaryData.filters[i] == -1;
                filterAllButtons[i].image.sprite = forcus ? onSprite : offSprite;
            }

            foreach (var s in sortButtons)
            {
                s.Button.SetFocus(s.SortType == temporaryData.sortTypeMain);
            }
            foreach (var s in sortingOrderButtons)
            {
                s.button.SetFocus(s.type == temporaryData.sortOrder);
            }
        }

        /// <summary>
        /// Creates num buttons under trans, with local layout kept because the second argument to
        /// SetParent is false. Every button gets the shared on/off sprites, then onInit receives
        /// the id counting from 1. A num of 0 gives an empty row.
        /// </summary>
        private FilterButton CreateFilterButton(int num, FilterType type, ListFilterButtonPresenter prefab, Transform trans, Action<int, ListFilterButtonPresenter> onInit)
        {
            var fBtn = new FilterButton();
            var btns = new ListFilterButtonPresenter[num];
            for (int i = 0; i < num; i++)
            {
                btns[i] = Instantiate<ListFilterButtonPresenter>(prefab);
                btns[i].transform.SetParent(trans, false);
                btns[i].Init(type, onSprite, offSprite);

                onInit.Invoke(i + 1, btns[i]);
            }
            fBtn.buttons = btns;

            return fBtn;
        }

        private void SetNationSprite(int id, ListFilterButtonPresenter button)
        {
            var sp = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.GetCountryResource(id).FilterFlag;
            button.SetButtonSprite(sp);
        }

        /// <summary>
        /// id 1 shows 6 stars and id 6 shows 1 star, matching the reversed rarity bits.
        /// </summary>
        private void SetRarity(int id, ListFilterButtonPresenter button)
        {
            button.SetRarity(MaxRarity - id + 1);
        }

        /// <summary>
        /// A popup passed in is reactivated and reused; otherwise one is instantiated from the
        /// prefab. Closing the window only deactivates it, so the caller can pass it back next
        /// time.
        /// </summary>
        public static T Show<T>(T inPopup, T prefab, ListFilterData openData, ListFilterData initData, System.Action<ListFilterData> onCompleted)
            where T : ListFilterPopupPresenterBase
        {
            var popup = inPopup;
            // True when an existing popup was passed in.
            var instantiate = popup != null;
            if (popup == null)
            {
                popup = Instantiate<T>(prefab);
            }
            else
            {
                popup.gameObject.SetActive(true);
            }

            popup.FactoryMode = prefab.FactoryMode;

            var window = PopupWindowManager.Open(popup, () =>
            {
                popup.gameObject.SetActive(false);
            });
            System.Action okEvent = () =>
            {
                window.Close();
                // The OK subscription has already copied temporaryData into data before it runs
                // okAction, so onCompleted receives the committed settings.
                onCompleted(popup.data);
            };
            System.Action closeEvent = () =>
            {
                window.Close();
            };
            // Only a fresh instance is initialized; a reused popup keeps the subscriptions from
            // its first Show and takes the new open data and callbacks.
            if (!instantiate)
            {
                popup.Init(openData, initData, okEvent, closeEvent);
            }
            else
            {
                popup.SetOpenData(openData, okEvent, closeEvent);
            }

            // Runs after Init or SetOpenData, so the working copy starts from the new open data.
            popup.StartPopup();
            return popup;
        }

        public static string GetSortOrderName(SortingOrderType type)
        {
            // Descending gets its own label; every other value uses the Ascending label.
            var name = VELBEVEX.Text.TextManager.Get(type == SortingOrderType.Descending ? IconFilter.Decending : IconFilter.Ascending);
            return name;
        }

        public static string GetSortTypeName(SortType type)
        {
            VELBEVEX.Text.IconFilter eType;
            switch (type)
            {
                // A SortType not listed here falls back to the Rarity label.
                default:
                case SortType.Rarity:
                    eType = IconFilter.Rarity;
                    break;
                case SortType.Level:
                    eType = IconFilter.Level;
                    break;
                case SortType.OverLimit:
                    eType = IconFilter.OverLimit;
                    break;
                case SortType.Cost:
                    eType = IconFilter.Cost;
                    break;
                case SortType.GetTime:
                    eType = IconFilter.GetTime;
                    break;
                case SortType.Capability:
                    eType = IconFilter.Power;
                    break;
                case SortType.ID:
                    eType = IconFilter.ID;
                    break;
                case SortType.ShipCategory:
                    eType = IconFilter.ShipCategory;
                    break;
                case SortType.CrewPosition:
                    eType = IconFilter.CrewPosition;
                    break;
                case SortType.PartsType:
                    eType = IconFilter.PartsType;
                    break;
                case SortType.Belong:
                    eType = IconFilter.Belong;
                    break;
            }

            var name = VELBEVEX.Text.TextManager.Get(eType);
            return name;
        }
    }
}
