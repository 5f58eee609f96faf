using UnityEngine;
using System;
using System.Collections.Generic;

namespace Marine.Battle
{
    /// <summary>
    /// バトルのボイスグループのデータ
    /// </summary>
    [CreateAssetMenuAttribute(menuName = "ScriptableObject/Battle/BattleVoiceGroup", fileName = "BattleVoiceGroup", order = 10)]
    public class BattleVoiceGroupData : ScriptableObject
    {
        /// <summary>
        /// バトルのボイスのグループ
        /// </summary>
        public enum BattleVoiceGroup
        {
            /// <summary>
            /// バトルパート全体
            /// </summary>
            Common = 1,

            /// <summary>
            /// 砲撃のカットシーン
            /// </summary>
            CannonCutScene = 2,

            /// <summary>
            /// 魚雷のカットシーン
            /// </summary>
            TorpedoCutScene = 3,

            /// <summary>
            /// 潜水艦のカットシーン
            /// </summary>
            SubmarineCutScene = 4,

            /// <summary>
            /// 航空のカットシーン
            /// </summary>
            AirplaneCutScene = 5,

            /// <summary>
            /// 対潜のカットシーン
            /// </summary>
            DepthChargeCutScene = 6,
        }

        /// <summary>画像Id</summary>
        [SerializeField]
        private int imageId;

        /// <summary>
        /// ボイスのデータリスト
        /// </summary>
        [SerializeField]
        private List<BattleVoiceData> voiceDataList;

        /// <summary>
        /// ボイスのグループ
        /// </summary>
        [SerializeField]
        private BattleVoiceGroup voiceGroup = BattleVoiceGroup.Common;

        /// <summary>
        /// 画像Id
        /// </summary>
        public int ImageId
        {
            // Together with the group, this id picks the asset bundle path, and BattleVoiceManager
            // uses it as the key of its loaded-voice dictionary.
            get { return this.imageId; }
        }

        /// <summary>
        /// ボイスのグループ
        /// </summary>
        public BattleVoiceGroup VoiceGroup
        {
            // Play lookups take the first loaded group with a matching value, so two assets for
            // the same image id and group would hide the second one.
            get { return this.voiceGroup; }
        }

        /// <summary>
        /// ボイスのデータリスト
        /// </summary>
        public List<BattleVoiceData> VoiceDataList
        {
            // This can be null on an asset that was never filled in, because only AddVoiceData
            // creates the list.
            get { return this.voiceDataList; }
        }

        /// <summary>
        /// 画像Idの設定
        /// </summary>
        public void SetImageId(int imageId)
        {
            this.imageId = imageId;
        }

        /// <summary>
        /// ボイスのグループの設定
        /// </summary>
        public void SetVoiceGroup(int voiceGroup)
        {
            // The int is cast without any range check, so a value outside 1 to 6 is stored as an
            // unnamed enum value that no lookup ever asks for.
            this.voiceGroup = (BattleVoiceGroup)voiceGroup;
        }

        /// <summary>
        /// ボイスのデータの追加
        /// </summary>
        public void AddVoiceData(BattleVoiceData voiceData)
        {
            // The list is created lazily, so callers that fill an asset in code can start from an
            // empty one.
            if(this.voiceDataList == null)
            {
                this.voiceDataList = new List<BattleVoiceData>();
            }

            // Duplicates are kept, which gives a repeated line more weight in the random pick
            // during playback.
            this.voiceDataList.Add(voiceData);
        }
    }

    /// <summary>
    /// バトルのボイスのデータ
    /// </summary>
    [Serializable]
    public class BattleVoiceData
    {
        /// <summary>
        /// バトルのボイスのタイプ
        /// </summary>
        public enum BattleVoiceType
        {
            /// <summary>
            /// 小破
            /// </summary>
            Damaged = 101,
            /// <summary>
            /// 中破
            /// </summary>
            MiddleDamaged = 102,
            /// <summary>
            /// 大破
            /// </summary>
            LargelyDamaged =103,
            /// <summary>
            /// 撃沈
            /// </summary>
            Sank = 104,
            /// <summary>
            /// エントリーゲッツ
            /// </summary>
            Entry = 105,
            /// <summary>
            /// エンカウントゲッツ
            /// </summary>
            Encount = 106,
            /// <summary>
            /// エンカウント成功（先制攻撃を仕掛特有の台詞）
            /// </summary>
            PreemptiveAttack = 107,
            /// <summary>
            /// 時刻になりきらず負け
            /// </summary>
            Lose = 108,
            /// <summary>
            /// 辛勝
            /// </summary>
            NarrowVictory = 109,
            /// <summary>
            /// 時刻を出しきって勝ち
            /// </summary>
            Victory = 110,
            /// <summary>
            /// うちが優位
            /// </summary>
            AdvantageousApproach = 111,
            /// <summary>
            /// うちが劣位
            /// </summary>
            DisadvantageousApproach = 112,
            /// <summary>
            /// ２ターンに変わった
            /// </summary>
            SwitchToTurn2 = 113,
            /// <summary>
            /// ３ターンに変わった
            /// </summary>
            SwitchToTurn3 = 114,
            /// <summary>
            /// 会敵なし
            /// </summary>
            NeutralApproach = 115,
            /// <summary>
            /// 敵撃沈
            /// </summary>
            EnemySank = 116,

            /// <summary>
            /// カットシーン全般用アクション
            /// </summary>
            CutScene = 200,
            /// <summary>
            /// 砲撃カットシーン用アクション
            /// </summary>
            CannonCutScene = 201,
            /// <summary>
            /// 砲撃カウンターカットシーン用アクション
            /// </summary>
            CannonCounterCutScene = 202,
            /// <summary>
            /// 魚雷カットシーン用アクション
            /// </summary>
            TorpedoCutScene = 301,
            /// <summary>
            /// 魚雷カウンターカットシーン用アクション
            /// </summary>
            TorpedoCounterCutScene = 302,
            /// <summary>
            /// 潜水艦カットシーン用アクション
            /// </summary>
            SubmarineCutScene = 401,
            /// <summary>
            /// 潜水艦カウンターカットシーン用アクション
            /// </summary>
            SubmarineCounterCutScene = 402,
            /// <summary>
            /// 航空カットシーン用アクション
            /// </summary>
            AirplaneCutScene = 501,
            /// <summary>
            /// 航空カウンターカットシーン用アクション
            /// </summary>
            AirplaneCounterCutScene = 502,
            /// <summary>
            /// 対潜カットシーン用アクション
            /// </summary>
            DepthChargeCutScene = 601,
            /// <summary>
            /// 対潜カウンターカットシーン用アクション
            /// </summary>
            DepthChargeCounterCutScene = 602,
        }

        /// <summary>ボイスデータ</summary>
        [SerializeField]
        private VELBEVEX.Sound.SoundData voiceData;

        /// <summary>ボイスのテキスト</summary>
        [SerializeField]
        [Header("セリフ（カットシーン用のみ必要）")]
        private string voiceString;

        /// <summary>
        /// ボイスのタイプ
        /// </summary>
        [SerializeField]
        private BattleVoiceType voiceType = BattleVoiceType.Damaged;

        /// <summary>
        /// ボイスのタイプの取得
        /// </summary>
        public BattleVoiceType VoiceType
        {
            // Several entries may share one type; playback picks among all of them, either at
            // random or by seed.
            get { return this.voiceType; }
        }

        /// <summary>
        /// ボイスデータの取得
        /// </summary>
        public VELBEVEX.Sound.SoundData VoiceData
        {
            get { return this.voiceData; }
        }

        /// <summary>
        /// ボイスのテキストの取得
        /// </summary>
        public string VoiceString
        {
            get { return this.voiceString; }
        }

        /// <summary>
        /// セットする
        /// </summary>
        public void SetValues(int voiceType, VELBEVEX.Sound.SoundData voiceData, string voiceString)
        {
            // This is an unchecked cast like SetVoiceGroup; the numbering runs 101 to 116 for
            // common lines and from 200 upward for cut-scene lines.
            this.voiceType = (BattleVoiceType) voiceType;
            this.voiceData = voiceData;
            // Only cut-scene entries need the text, and PlaySpecificSound hands it back to the
            // caller to display.
            this.voiceString = voiceString;
        }
    }
}
