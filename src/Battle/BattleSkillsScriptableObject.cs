/*
 * Holds battle presentation assets assigned in the inspector as a ScriptableObject asset created
 * from the editor's asset menu: arrays of sprites, prefabs, strings and sound data, each exposed
 * through a read-only property. A static helper maps a cut-scene type to an integer index and
 * returns -1 for any type it does not list.
 */
namespace Marine.Battle
{
    using VELBEVEX.Sound;
    using UnityEngine;

    [CreateAssetMenu(menuName = "ScriptableObject/Battle/BattleSkills", fileName = "BattleSkills", order = 9999)]
    public class BattleSkillsScriptableObject : ScriptableObject
    {
        [SerializeField, Header("スキル名称スプライト（カットシーン用）")]
        Sprite[] skillNameSpriteArray = null;
        /// <summary>
        /// Each property returns the serialized array itself rather than a copy, so a caller
        /// writing to an element changes the asset's data seen by every other reader.
        /// </summary>
        public Sprite[] SkillNameSpriteArray { get
            {
                return skillNameSpriteArray;
            }
        }

        [SerializeField, Header("スキルエフェクトパーティクルプレハブ")]
        Transform[] skillEffectParticlePrefabArray = null;
        public Transform[] SkillEffectParticlePrefabArray { get
            {
                return skillEffectParticlePrefabArray;
            }
        }

        [SerializeField, Header("小スキル名称（クルースキル用）")]
        string[] miniSkillNameArray = null;
        public string[] MiniSkillNameArray { get
            {
                return miniSkillNameArray;
            }
        }

        [SerializeField, Header("スキルの効果UI演出プレハブ")]
        RectTransform[] skillEffectTypeUIPrefabArray = null;
        public RectTransform[] SkillEffectTypeUIPrefabArray { get
            {
                return skillEffectTypeUIPrefabArray;
            }
        }

        [SerializeField, Header("クルー画像Sprite配列")]
        Sprite[] crewImageSpriteArray = null;
        public Sprite[] CrewImageSpriteArray { get
            {
                return crewImageSpriteArray;
            }
        }

        [SerializeField, Header("セリフ画像Sprite配列")]
        Sprite[] messageImageSpriteArray = null;
        public Sprite[] MessageImageSpriteArray
        {
            get
            {
                return messageImageSpriteArray;
            }
        }

        [SerializeField, Header("ボイス配列")]
        SoundData[] voiceArray = null;
        public SoundData[] VoiceArray
        {
            get
            {
                return voiceArray;
            }
        }

        /// <summary>
        /// Maps a cut-scene type to a fixed index, and several types share one value:
        /// SubmarineTorpedoAttack, DestroyShipTorpedoAttack and TorpedoCounter all give 2. For
        /// example, CannonCounter gives 6.
        /// </summary>
        public static int GetSkillNameIndexByCutSceneType(BattleCutSceneType type)
        {
            // The -1 default is returned for any type not tested below, so callers must check for
            // it before using the result as an array index.
            int result = -1;
            // The checks are independent ifs rather than else-ifs, but each compares against a
            // different enum value, so at most one of them can match.
            if (type == BattleCutSceneType.CannonAttack)
            {
                result = 1;
            }
            if (type == BattleCutSceneType.SubmarineTorpedoAttack)
            {
                result = 2;
            }
            if (type == BattleCutSceneType.AirplaneBombAttack)
            {
                result = 3;
            }
            if (type == BattleCutSceneType.DestroyShipTorpedoAttack)
            {
                result = 2;
            }
            if (type == BattleCutSceneType.CannonCounter)
            {
                result = 6;
            }
            if (type == BattleCutSceneType.TorpedoCounter)
            {
                result = 2;
            }
            return result;
        }
    }
}
