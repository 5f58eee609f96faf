/*
 * Background music data that extends SoundData with two serialized lengths: one up to where the
 * loop starts and one up to the loop's end. BgmManager loads these assets and passes them to
 * SoundManager.PlayBgm.
 */
using UnityEngine;

namespace VELBEVEX.Sound
{
    [CreateAssetMenu(menuName = "ScriptableObject/BgmDataScriptableObject", fileName = "BgmDataScriptableObject", order = 10000)]
    public class BgmDataScriptableObject : SoundData
    {
        [SerializeField]
        [Header("ループ開始するまでの長さ")]
        private float introLength;
        /// <summary>ループ開始するまでの長さ</summary>
        public float IntroLength { get { return introLength; } }

        [SerializeField, Header("ループする最後までの長さ")]
        private float endLength;
        /// <summary>ループする最後までの長さ</summary>
        public float EndLength { get { return endLength; } }
    }
}
