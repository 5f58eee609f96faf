/*
 * Wires one difficulty button. Initialize records how many difficulties are released and colors
 * the view. OnLoadCompleted subscribes a click handler that runs the given action only when more
 * than one difficulty is released, and otherwise shows an error popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;
using VELBEVEX.Text;

namespace Marine.Menu.Stage.Sea {
    public class DifficultyButton : MonoBehaviour {
        [SerializeField]
        private DifficultyButtonView view = null;
        /// <summary>
        /// Starts at 1, so a click handled before Initialize shows the limit error.
        /// </summary>
        private int releasedDifficultyCount = 1;

        public void Initialize(AreaDifficulty difficulty, int difficultyCount) {
            releasedDifficultyCount = difficultyCount;
            view.ChangeColor(difficulty);
        }

        public void OnLoadCompleted(Action difficultyButtonAct) {
            // Each call adds a new subscription, so calling this twice runs the action twice per
            // click.
            view.DifficultyButton.OnClickAsObservableWithTime(0.5f).Subscribe(x => {
                if (1 < releasedDifficultyCount) {
                    ChangeDifficulty(difficultyButtonAct);
                } else {
                    //解放されている難易度が一つのみ
                    PopupWindowManager.Error(TextManager.Get(VELBEVEX.Text.Stage.DifficultyLimitDescription), null);
                }
                return;
            });
        }

        public void ChangeColor(AreaDifficulty type) {
            view.ChangeColor(type);
        }

        public void ChangeDifficulty(Action difficultyButtonAct) {
            difficultyButtonAct();
        }
    }
}
