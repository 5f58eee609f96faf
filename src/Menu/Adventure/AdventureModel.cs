/*
 * Holds the shared state for playing an adventure scenario. SetScenario records which scenario to
 * play and where to go afterwards. LoadAdventureData loads that scenario's asset and remembers its
 * path. Next unloads the asset and then goes to the tree stage list or the tree scene, according
 * to NextType.
 */
using System;
using UniRx;
using UnityEngine;

namespace Marine.Menu.Adventure
{
    public class AdventureModel : SingletonClass<AdventureModel>
    {
        /// <summary>
        /// Asset path template with the scenario id padded to four digits; for example, id 12 gives
        /// adventure_data_0012.
        /// </summary>
        private const string AdventureDataPath = "Adventure/Data/adventure_data_{0:0000}";
        public int ScenarioId { get; private set; }
        public NextTransitionType NextType { get; private set; }
        /// <summary>
        /// Path of the loaded asset, or empty when nothing is held.
        /// </summary>
        private string assetPath = string.Empty;

        public void SetScenario(int scenarioId, NextTransitionType nextType)
        {
            ScenarioId = scenarioId;
            NextType = nextType;
        }

        public void Next()
        {
            // The path is cleared after unloading, so a retried Next does not unload again.
            if (assetPath != string.Empty)
            {
                VELBEVEX.AssetBundle.AssetLoader.UnloadAsset(assetPath);
                assetPath = string.Empty;
            }
            // NextType values other than TreeStage and Tree do nothing after the unload.
            switch (NextType)
            {
                case NextTransitionType.TreeStage:
                    SingletonClass<Tree.TreeModel>.Instance.SelectedCountryModel.SelectedPartsModel.LoadStageList(() =>
                    {
                        SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("TreeStage");
                    }, ex =>
                    {
                        // If loading the stage list fails with level Others, an error popup is
                        // shown and Next is retried from its callback; any other level retries at
                        // once.
                        if (ex.ErrorLevel == VELBEVEX.Network.ErrorLevel.Others)
                        {
                            PopupWindowManager.NetworkError(ex.Message, () =>
                            {
                                Next();
                            });
                        }
                        else
                        {
                            Next();
                        }
                    });
                    break;
                case NextTransitionType.Tree:
                    SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("Tree");
                    break;
            }
        }

        public void LoadAdventureData(Action<AdventureData> onCompleted, Action onError)
        {
            // Cleared before loading so that a failed load leaves nothing for Next to unload.
            assetPath = string.Empty;
            var path = string.Format(AdventureDataPath, ScenarioId);
            VELBEVEX.AssetBundle.AssetLoader.LoadAsObservable<AdventureData>(path, false, null).Subscribe(x =>
            {
                assetPath = path;
                onCompleted(x);
            }, ex =>
            {
                // A load failure shows the asset-load error popup, and onError is reported from
                // that popup's callback.
                PopupWindowManager.AssetLoadError(ex.Message, () =>
                {
                    onError();
                });
            });
        }
    }
}
