/*
 * Scene entry for the adventure screen. On initialize it asks AdventureModel to load the current
 * scenario's data and reports loading complete whether or not the load succeeded, so the scene
 * transition always finishes. If the load failed, it moves on by calling Next once the transition
 * animation ends.
 */
using VELBEVEX.AssetBundle;
using UnityEngine;

namespace Marine.Menu.Adventure
{
    public class AdventureManager : MenuSceneBase
    {
        [SerializeField] private AdventurePresenter presenter;
        [SerializeField] private AdventureData debugData;

        /// <summary>
        /// Set by the load callbacks before loadCompletedEvent runs, and read when the transition
        /// animation ends.
        /// </summary>
        private bool isLoadSuccess = true;


        public override string SceneName { get { return "Adventure"; } }

        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {

            SingletonClass<AdventureModel>.Instance.LoadAdventureData(data =>
            {
                presenter.OnInitialize(data);
                isLoadSuccess = true;
                loadCompletedEvent();
            }, () =>
            {
                isLoadSuccess = false;
                loadCompletedEvent();
            });
        }

        protected override void OnTransitionAnimeCompleted()
        {
            if (!isLoadSuccess)
            {
                SingletonClass<AdventureModel>.Instance.Next();
            }
        }
    }
}
