/*
 * Shared base for ranking screens, holding the view, tab manager, tabs, row prefab and the
 * ScrollAssistant that subclasses fill in CreateItems. A tab press goes from TabManager through
 * SetTabObserver's callback to ChangePage. ChangePage records the new tab index and calls the
 * subclass's Reload, which reports success through LoadCompleteDelegate.
 */
using Marine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Marine.Menu
{
    public class RankingPresenterBase<T, S> : MonoBehaviour where T : ScrollItemBase where S : TabButton
    {
        [SerializeField] protected RankingViewBase view;
        protected RankingViewBase View { get { return view; } }

        [SerializeField] protected TabManager tabManager;

        [SerializeField] protected List<S> tabs = new List<S>();
        protected List<S> Tabs { get { return tabs; } }

        [SerializeField] protected T buttonPrefab;

        protected ScrollAssistant<T> scroll = new ScrollAssistant<T>();

        [SerializeField] protected S tabPrefab;

        protected int currentTabIndex;

        public virtual void OnAwake() { }

        public virtual void OnInitialize() { }

        public virtual void OnLoadCompleted() { }

        public virtual void CreateItems(RankingModel[] model) { }

        public virtual void Reload(LoadCompleteDelegate completedEvent) { }

        protected void ChangePage(int page, Action completedEvent)
        {
            // 失敗した場合戻す。
            var prePage = currentTabIndex;
            currentTabIndex = page;

            // completedEvent runs whether or not the reload succeeded; on failure, currentTabIndex
            // and the tab selection then go back to the previous page.
            Reload((isSuccess) =>
            {
                completedEvent.Invoke();
                if (!isSuccess)
                {
                    currentTabIndex = prePage;
                    tabManager.Select<MonoBehaviour>(prePage, null);
                }
            });
        }

        public virtual void SetTabObserver(Action<int, Action> onPageChange, int defaultTabPage)
        {
            tabManager.OnStart<MonoBehaviour>(defaultTabPage, (index, b, completed) =>
            {
                onPageChange(index, () =>
                {
                    completed();
                });
            });
        }

        /// <summary>
        /// Resets focus and re-enables every row, as is done before a row opens its popup.
        /// </summary>
        protected void ResetDisp()
        {
            scroll.ForLoop((item, index) =>
            {
                item.ResetFocus();
                item.SetEnable(true);
            });
        }

        private void OnDestroy()
        {
            scroll.Clear();
        }

        public delegate void LoadCompleteDelegate(bool isSuccess);
    }
}
