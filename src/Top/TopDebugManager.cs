/*
 * Adds debug-only buttons to the top screen: reset, a battle debug switch, a strongest-account
 * command and a forced tutorial finish. Awake destroys the whole object outside debug mode.
 * Otherwise Start waits for GameManager's InitializedEvent, and the buttons are wired only when
 * OnInitialized runs. OnDestroy removes that event handler again, so GameManager keeps no
 * reference to a destroyed component.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using VELBEVEX;
using VELBEVEX.Network;
using Debug = UnityEngine.Debug;

namespace Marine.Top
{
    public class TopDebugManager : MonoBehaviour
    {
        [SerializeField]
        private Button resetButton = null;

        [SerializeField]
        private Button battleDebugButton = null;

        [SerializeField]
        private Button strongestButton = null;

        [SerializeField]
        private Button tutorialEndButton = null;

        #region MonoBehaviourImplement

        private void Awake()
        {
            if (!BasicConfig.Instance.IsDebugMode)
            {
                // デバッグ以外は自身を破棄
                Destroy(this.gameObject);
            }
        }

        private void Start()
        {
            // GameManagerの初期化終了待ち
            SingletonMonoBehaviour<GameManager>.Instance.InitializedEvent += this.OnInitialized;
        }

        private void OnDestroy()
        {
            // GameManager依存はOnDestroyで解除
            if (null != SingletonMonoBehaviour<GameManager>.Instance)
                SingletonMonoBehaviour<GameManager>.Instance.InitializedEvent -= this.OnInitialized;
        }

        #endregion

        private void OnInitialized()
        {
            this.resetButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                GameManager.Reset();
            });

            this.battleDebugButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                // The new state is computed once and used both to set the model and to pick the
                // label text, so the label matches what was set.
                bool next = !SingletonClass<Marine.Battle.BattleModel>.Instance.IsDebugMode;
                SingletonClass<Marine.Battle.BattleModel>.Instance.SetDebugMode(next);

                var text = this.battleDebugButton.GetComponentInChildren<Text>();
                text.text = next ? "バトルデバッグ:ON" : "バトルデバッグOFF";
            });

            this.strongestButton.OnClickAsObservableWithTime(0.5f).Subscribe(_=>
            {
                // Each step starts only in the previous step's callback: network reset, login
                // start, entry, then the DebugStrongest request. On its response the tutorial is
                // marked finished and a notice popup opens.
                NetworkManager.Reset();

                SingletonClass<LoginManager>.Instance.Start(()=>
                {
                    SingletonClass<LoginManager>.Instance.Entry(()=>
                    {
                        var command = new DebugStrongest();
                        command.OnRequestAsObservable<DebugStrongest>().Subscribe(__ =>
                        {
                            GameManager.IsTutorialEnd = true;
                            PopupWindowManager.Open("デバッグ機能", "最強コマンドを実行しました");
                        });
                    });
                });
            });

            // This is decided once, when GameManager finishes initializing: a tutorial that has
            // already finished hides the button instead of wiring it.
            if (GameManager.IsTutorialEnd)
            {
                this.tutorialEndButton.gameObject.SetActive(false);
            }
            else
            {
                this.tutorialEndButton.OnClickAsObservableWithTime(0.5f).Subscribe(_=>
                {
                    SingletonClass<LoginManager>.Instance.ForceTutorialEnd(() =>
                    {
                        PopupWindowManager.Open("デバッグ機能", "チュートリアルを強制的に完了しました", () =>
                        {
                            this.tutorialEndButton.gameObject.SetActive(false);
                        });
                    });
                });
            }
        }

    }
}
