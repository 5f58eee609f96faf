/*
 * Base for the right-hand detail panel. OnInitialize creates two graphs from one prefab under
 * GraphBase, a green one for before and an orange one for after, and then lets subclasses add a
 * mini icon. It also wires the skill and graph buttons to switch tabs. The animation calls and
 * Remove use both graphs, so they expect OnInitialize to have run, and OnDestroy calls Remove to
 * destroy them.
 */
using UnityEngine;
using UniRx;

namespace Marine.Menu.Fleet.Select
{
    public class FleetRightPresenterBase : MonoBehaviour
    {
        #region definition
        [SerializeField]
        protected FleetRightView view;
        [SerializeField]
        protected GraphManager graphPrefab;
        protected GraphManager beforeGraph;
        protected GraphManager afterGraph;
        #endregion
        #region Initialize
        public void OnInitialize()
        {
            CreateGraph();
            CreateMiniIcon();

            // Opens on the skill tab. The skill button returns to it, and the graph button shows
            // the graph tab.
            view.ShowLeftTabView(true);
            var skillButtonObservable = view.SkillButton.OnClickAsObservable();
            skillButtonObservable.Subscribe(_ =>
                                            {
                                                view.ShowLeftTabView(true);
                                            });
            var graphButtonObservable = view.GraphButton.OnClickAsObservable();
            graphButtonObservable.Subscribe(_ =>
                                            {
                                                view.ShowLeftTabView(false);
                                            });
        }
        #endregion

        #region Animation

        public void OnForeground()
        {
            afterGraph.OnForeground();
            beforeGraph.OnForeground();
        }
        public void StartAnimation()
        {
            afterGraph.StartAnimation();
            beforeGraph.StartAnimation();
        }
        public void EndAnimation()
        {
            afterGraph.EndAnimation();
            beforeGraph.EndAnimation();
        }
        #endregion

        /// <summary>
        /// An empty hook that runs after the graphs exist; subclasses place their icon under
        /// MiniIconBase here.
        /// </summary>
        public virtual void CreateMiniIcon()
        {

        }

        void CreateGraph()
        {
            // Passing false keeps the prefab's local layout inside GraphBase.
            beforeGraph = Instantiate(graphPrefab, view.GraphBase, false);
            beforeGraph.SetColor(GraphManager.ColorStyle.Green);
            afterGraph = Instantiate(graphPrefab, view.GraphBase, false);
            afterGraph.SetColor(GraphManager.ColorStyle.Orange);
            // Only the before graph, drawn behind, keeps a background, so the after graph overlays it.
            afterGraph.ShowBg(false);
        }
        /// <summary>
        /// Subclasses that create more objects override this and call the base so that the graphs
        /// are destroyed too.
        /// </summary>
        public virtual void Remove()
        {
            Destroy(beforeGraph.gameObject);
            beforeGraph = null;
            Destroy(afterGraph.gameObject);
            afterGraph = null;
        }

        void OnDestroy()
        {
            Remove();
        }
    }
}
