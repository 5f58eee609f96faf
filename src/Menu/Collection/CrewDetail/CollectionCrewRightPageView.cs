/*
 * Right-hand crew page with tabs, status texts, a skill scroll area and a description text. Tab
 * buttons are subscribed in Start. Choosing a tab, by click or through InvokeTabButton, hides
 * every tab's content and covers every button, then reveals the chosen tab and records its
 * position.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Collection.CrewDetail
{
    public class CollectionCrewRightPageView : MonoBehaviour
    {
        [SerializeField]
        private List<TabButton> tab = null;
        /// <summary>
        /// Position in tab of the last chosen tab; 0 until a tab is chosen.
        /// </summary>
        private int selectButton = 0;

        [SerializeField]
        private Text        capability = null;

        [SerializeField]
        private Text[]      status = null;

        [SerializeField]
        private ScrollRect  skillScroll = null;

        [SerializeField]
        private Text        chronology = null;

        public int SelectButton { get { return selectButton; } }
        
        public ScrollRect SkillScroll { get { return skillScroll; } }

        public Text Chronology { get { return chronology; } }

        public void Start()
        {
            foreach (var item in tab)
            {
                SetTabButtonCallback(item);
            }
        }

        public void OnInitialize()
        {
            InvokeTabButton(0);
        }

        public void SetStatus(CollectionCrewModel model)
        {
            this.capability.text = model.Status.Capability.ToString();
            var statusValue = model.Status.ToArray();
            // Writes values in order into the status texts, so the status array needs at least as
            // many entries as ToArray returns.
            for (var i = 0; i < statusValue.Length; i++)
            {
                this.status[i].text = statusValue[i].ToString();
            }
         
            this.chronology.text = model.Description;
        }

        public void InvokeTabButton(int index)
        {
            OnClickButtonCallback(tab[index]);
        }

        public void SetTabButtonCallback(TabButton tabButton)
        {
            tabButton.button.OnClickAsObservableWithTime()
                .Subscribe(unit =>
                {
                    OnClickButtonCallback(tabButton);
                });
        }

        public void OnClickButtonCallback(TabButton tabButton)
        {
            foreach (var item in tab)
            {
                item.obj.SetActive(false);
                item.buttonCover.SetActive(true);
            }

            tabButton.obj.SetActive(true);
            tabButton.buttonCover.SetActive(false);

            // IndexOf returns -1 for a TabButton that is not in the list.
            selectButton = tab.IndexOf(tabButton);
        }
    }
}
