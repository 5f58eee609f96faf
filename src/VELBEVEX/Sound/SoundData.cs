using UnityEngine;

namespace VELBEVEX.Sound
{
    /// <summary>
    /// One sound: the clip with its own volume and whether it loops. BGM data derives from this.
    /// </summary>
    public class SoundData : ScriptableObject
    {
        [SerializeField]
        private AudioClip clip;
        public AudioClip Clip { get { return clip; } }

        [SerializeField, Range(0f, 1f)]
        private float volume = 1f;
        /// <summary>素材ごとの音量 (ユーザー設定の音量に掛ける)</summary>
        public float Volume { get { return volume; } }

        [SerializeField]
        private bool isLoop = false;
        public bool IsLoop { get { return isLoop; } }
    }
}
