/*
 * Shows a sea on the world map with a clear badge and enemy rings colored by clear state.
 * Initialize places the marker with its open animation already finished. ReleaseNewMark marks the
 * sea not cleared and replays that animation from the start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Marine.Menu.Stage.Sea;

namespace Marine.Menu.Stage.World
{
    public class SeaMarker : MonoBehaviour
    {
        [SerializeField]
        Image clearBadge;
        [SerializeField]
        Animator releaseAnime;
        [SerializeField]
        List<Image> enemyRings = new List<Image>();
        private SeaState state = SeaState.NotCleared;

        /// <summary>海域ボタンの初期化</summary>
        public void Initialize(Vector3 pos, SeaState state)
        {
            this.state = state;
            transform.localPosition = pos;
            transform.localScale = Vector3.one;
            // アニメーション最速で表示
            releaseAnime.Play("Open", 0, 1.0f);
            UpdateClearState();
        }

        /// <summary>クリア状態を更新</summary>
        public void UpdateClearState()
        {
            // States other than NotCleared and Cleared leave the badge and rings as they were.
            switch (state)
            {
            case SeaState.NotCleared:
                clearBadge.gameObject.SetActive(false);
                SetRingColor(Color.red);
                break;
            case SeaState.Cleared:
                clearBadge.gameObject.SetActive(true);
                SetRingColor(Color.blue);
                break;
            }
        }

        void SetRingColor(Color color)
        {
            foreach (Image ring in enemyRings)
            {
                ring.color = color;
            }
        }

        public void ReleaseNewMark()
        {
            state = SeaState.NotCleared;
            UpdateClearState();
            releaseAnime.Play("Open", 0, 0.0f);
        }
    }
}
