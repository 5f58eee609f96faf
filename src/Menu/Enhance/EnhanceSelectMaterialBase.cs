/*
 * Base behaviour for the over-limit material selection screen, keeping a local list of at most ten
 * chosen ship ids. OnAwake wires the buttons and the sort control. OnInitialize must then run to
 * bind the over-limit model, build the items and copy EnhanceModel.MaterialList into the local
 * list. Each item click toggles an id and recomputes the model's over-limit values. Only OK copies
 * the list back. Subclasses supply item creation, focus, display reset and limiting.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Marine.Menu.Enhance
{
    public abstract class EnhanceSelectMaterialBase : MonoBehaviour
    {
        /// <summary>
        /// IsSelectMax tests for equality with this value, which holds because adding stops once
        /// the count reaches it.
        /// </summary>
        private const int MaxSelect = 10;
        [SerializeField] private EnhanceSelectMaterialView view;

        private EnhanceOverLimitModelBase model;

        protected EnhanceSelectMaterialView View { get { return view; } }

        private List<long> selectList = new List<long> ();
        protected List<long> SelectList { get { return selectList; } }

        public EnhanceOverLimitModelBase Model {get {return model;}}
        public bool IsSelectMax { get { return MaxSelect == SelectList.Count; } }

        protected abstract void OnCreateItem(ListFilterData data,System.Action<bool, long> onClick);
        protected abstract void SetFocus(long index,bool bFocus);
        protected abstract void ResetItemDisp();
        protected abstract void LimitItem(bool isLimit);
        protected abstract ListFilterData GetDefaultSortType();
        protected abstract int GetMaterialNum();
        protected abstract void SetTargetStatus();


        public void OnAwake()
        {
            // Stores a copy of the selection, so later edits to selectList leave
            // EnhanceModel.MaterialList unchanged.
            view.OkButton.OnClickAsObservableWithTime().Subscribe (x => {
                SingletonMonoBehaviour<MenuManager>.Instance.BackMenu ();
                SingletonClass<EnhanceModel>.Instance.MaterialList = new List<long>(selectList);
            });

            view.ResetButton.OnClickAsObservableWithTime ().Subscribe (x => {
                ResetDisp ();
            });

            // Each sort or filter change rebuilds the items through the one-argument OnCreateItem,
            // so they get the same toggle handler.
            view.SortStatus.Init ("MaterialSelect", GetDefaultSortType (), data => {
                OnCreateItem(data);
            },false);
        }

        public void OnInitialize ()
        {
            model = SingletonClass<EnhanceModel>.Instance.ShipOverLimitModel;

            ChangeDispType();

            OnCreateItem (view.SortStatus.FilterData);
            SetTargetStatus();

            // Copied rather than shared, so leaving without pressing OK keeps the stored materials
            // as they were.
            selectList = new List<long> (SingletonClass<EnhanceModel>.Instance.MaterialList);
            UpdateOverlimitStatus();
        }

        protected void OnCreateItem(ListFilterData data)
        {
            // isFocus is the item's state before the click. A focused item is removed, and an
            // unfocused one is added only below MaxSelect. For example, with 10 chosen an eleventh
            // click adds nothing but still refreshes the status.
            OnCreateItem(data, (isFocus, id) => {
                if(isFocus)
                {
                    selectList.Remove(id);
                }
                else if(!IsSelectMax)
                {
                    selectList.Add(id);
                }
                UpdateOverlimitStatus();
            });
        }

        public void UpdateOverlimitStatus()
        {
            // Must follow every change to selectList so that the shown count and the model's
            // values agree.
            model.CalcOverlimitParam (selectList);
            view.SetOverlimitStatus (selectList.Count, MaxSelect, model);
        }

        /// <summary>
        /// Focuses the item only when id is already in the selection, then refreshes the item
        /// limits.
        /// </summary>
        public void SetSelection(long id)
        {
            foreach (var value in SelectList)
            {
                if (value != id)
                    continue;
                SetFocus(value, true);
            }
            LimitSelectedStuff();
        }

        public void ResetDisp()
        {
            ResetItemDisp();
            selectList.Clear ();
            UpdateOverlimitStatus ();
        }

        public void LimitSelectedStuff()
        {
            // Items are limited once ten are chosen or once the model reports IsCapExp.
            LimitItem(IsSelectMax || model.IsCapExp);
        }

        private void ChangeDispType()
        {
            // Through the default branch, every enhance type gets the over-limit title.
            switch (SingletonClass<EnhanceModel>.Instance.EnhanceType)
            {
                case EnhanceType.ShipOverLimit:
                default:
                    View.SetTitle(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Enhance.MaterialSelectTitleOverLimit));
                    break;
            }
        }

    }
}
