/*
 * Plays the serialized sound effect through SoundManager each time the Button on the same
 * GameObject is clicked. RequireComponent ensures the Button exists for GetComponent in Start.
 */
using System;
using VELBEVEX.Sound;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Marine
{
    [RequireComponent(typeof(Button))]
    public class ButtonSe : MonoBehaviour
    {
        [SerializeField]
        private SoundData data;

        private void Start()
        {
            GetComponent<Button>()
                .OnClickAsObservable()
                .Subscribe(_ =>
                {
                    SoundManager.Instance.PlaySe(data);
                });
        }
    }
}
