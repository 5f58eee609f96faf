/*
 * Wraps a ListFilterButtonView and keeps a focus flag. A click flips the flag, updates the view
 * and then runs the caller's callback, so the callback can read the new state through Forcus.
 */
using VELBEVEX.Text;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
    public class ListFilterButtonPresenter : MonoBehaviour
    {
        [SerializeField]
        private ListFilterButtonView view = default;

        private bool forcus = false;

        public bool Forcus
        {
            get
            {
                return forcus;
            }
        }

        public void Init(FilterType type, Sprite on = null, Sprite off = null)
        {
            view.Init(type, on, off);
        }

        public void SetObserver(Action onClick)
        {
            view.Button.OnClickAsObservableWithTime()
                .Subscribe(_ =>
                {
                    // The focus is toggled before onClick runs, so the callback sees the state
                    // after the click, not the state before it.
                    SetFocus(!forcus);
                    onClick();
                });
        }

        /// <summary>
        /// Callers also use this to force a state without firing the click callback, for example
        /// when redrawing from saved filter data.
        /// </summary>
        public void SetFocus(bool b)
        {
            view.SetForcus(b);
            forcus = b;
        }

        public void SetButtonSprite(Sprite sprite)
        {
            view.SetButtonSprite(sprite);
        }

        public void SetRarity(int num)
        {
            view.SetRarity(num);
        }

        public void SetTypeName(string name)
        {
            view.SetTypeName(name);
        }
    }
}
