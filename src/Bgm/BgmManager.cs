/*
 * Plays background music by type through SoundManager. The first time a type is played, its
 * BgmDataScriptableObject is loaded from an asset bundle and cached by type; later calls reuse the
 * cache. ClearCache empties the cache, so the next play of any type loads again.
 */
using System.Collections.Generic;
using VELBEVEX.Sound;
using UniRx;
using UnityEngine;

namespace Marine.Bgm
{
    public class BgmManager : SingletonClass<BgmManager>
    {
        /// <summary>
        /// Each member's numeric value builds the asset path in PlayBgm, so renumbering a member
        /// changes which asset is loaded.
        /// </summary>
        public enum BgmType
        {
            NoneChange = -1,
            None = 0,
            M03Main = 3,
            M04Home = 4,
            M05Village = 5,
            M06Enhancement = 6,
            M07StageSelect = 7,
            M08Gacha = 8,
            M09Victory = 9,
            M10Battle = 10,
            M11BossBattle = 11,
            M10sBattle90s = 1001,
            M11sBossBattle90s = 1101,
        }

        private Dictionary<BgmType, BgmDataScriptableObject> loadedBgmDataDict = new Dictionary<BgmType, BgmDataScriptableObject>();

        public void PlayBgm(BgmType bgmType)
        {
            if (bgmType == BgmType.None)
            {
                return;
            }

            if (loadedBgmDataDict.ContainsKey(bgmType))
            {
                BgmDataScriptableObject bgmData = loadedBgmDataDict[bgmType];
                SoundManager.Instance.PlayBgm(bgmData, 1f, 0.5f);
            }
            else
            {
                // M03Main formats as Musics/M03 and M10sBattle90s as Musics/M1001. The 00 format
                // only pads values shorter than two digits.
                string path = string.Format("Musics/M{0:00}", (int)bgmType);
                VELBEVEX.AssetBundle.AssetLoader.LoadAsObservable<BgmDataScriptableObject>(path, true, null)
                    .Subscribe(bgmData =>
                    {
                        SoundManager.Instance.PlayBgm(bgmData, 1f, 0.5f);
                        // The cache entry is written only after the load completes, so a second
                        // call for the same type before then starts its own load.
                        loadedBgmDataDict[bgmType] = bgmData;
                    });
            }
        }

        public void ClearCache()
        {
            loadedBgmDataDict.Clear();
        }
    }
}
