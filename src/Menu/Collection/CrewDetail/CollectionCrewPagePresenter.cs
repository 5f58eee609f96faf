/*
 * Fills one crew detail page. Init resets both views to the first tab, passes the model to the
 * left and right page views, and rebuilds the skill list in the right view's scroll area with one
 * icon per skill id. With a null model only the tab reset happens.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Collection.CrewDetail
{
    public class CollectionCrewPagePresenter : MonoBehaviour
    {
        [SerializeField]
        private CollectionCrewLeftPageView  leftView = null;

        [SerializeField]
        private CollectionCrewRightPageView rightView = null;

        [SerializeField]
        private CollectionCrewSkillIcon     skillPrefab = null;

        private ScrollAssistant<CollectionCrewSkillIcon> scroll = new ScrollAssistant<CollectionCrewSkillIcon>();

        /// <summary>
        /// Reads the right view's selected tab; assigning a value has no effect.
        /// </summary>
        public int TabIndex
        {
            get { return this.rightView.SelectButton; }
            set { }
        }

        public void Init(CollectionCrewModel model)
        {
            this.leftView.OnInitialize();
            this.rightView.OnInitialize();

            if (model != null)
            {
                this.leftView.SetData(model);
                this.rightView.SetStatus(model);

                var skillCount = model.SkillIds.Length;

                // Clearing before Init and Add rebuilds the list so no earlier skills remain;
                // items are then filled in order, with item i getting SkillIds[i].
                this.scroll.Clear();
                this.scroll.Init(this.rightView.SkillScroll, this.skillPrefab, true);
                this.scroll.Add(skillCount);

                for (var i = 0; i < this.scroll.Items.Count; i++)
                {
                    var view = this.scroll.Items[i];
                    var skillData = new SkillModel(model.SkillIds[i]);
                    
                    view.Init(skillData, false);
                }
            }
        }

        public void InvokeTabButton(int index)
        {
            rightView.InvokeTabButton(index);
        }
    }
}
