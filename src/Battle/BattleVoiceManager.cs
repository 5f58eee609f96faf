/*
 * Loads battle voice groups from asset bundles and plays voice lines from them for common battle
 * events, per-target damage states and attack cut-scenes. LoadRequiredVoiceData or
 * LoadVoiceDataForDebug builds a list of (image id, group id) pairs, resets the load index and
 * clears the loaded data. LoadVoiceData then fetches the pairs one at a time, one frame apart, and
 * files each loaded BattleVoiceGroupData under its image id. Play and Has methods look in that
 * dictionary by image id, then by group, then by voice type, so a request made before its bundle
 * arrives finds nothing and plays nothing. Common event voices all use the image id saved in
 * commonVoiceType. Cut-scene voices use the crew master's VoiceType, the same key that was used
 * when the request list was built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELBEVEX;
using VELBEVEX.Sound;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using VELBEVEX.AssetBundle;
using Marine.Battle.Logic;
using Marine.Battle.Script;

namespace Marine.Battle
{
    /// <summary>
    /// バトルのボイスを管理するクラス
    /// </summary>
    public class BattleVoiceManager : SingletonMonoBehaviour<BattleVoiceManager>
    {
        /// <summary>
        /// ロードするボイスのデータ
        /// </summary>
        private struct VoiceLoadData
        {
            /// <summary>
            /// 画像Id
            /// </summary>
            public int ImageId { get; set; }

            /// <summary>
            /// グループId
            /// </summary>
            public int GroupId { get; set; }
        }

        /// <summary>
        /// 中破以上のボイスを再生済みデータ
        /// </summary>
        private struct DamagedVoicePlayedData
        {
            /// <summary>
            /// 小破ボイスが再生済みか
            /// </summary>
            public bool IsSmallDamagePlayed;
            /// <summary>
            /// 中破ボイスが再生済みか
            /// </summary>
            public bool IsMediumDamagePlayed;
            /// <summary>
            /// 大破ボイスが再生済みか
            /// </summary>
            public bool IsLargeDamagePlayed;
        }

        /// <summary>
        /// ロードするボイスデータ情報のリスト
        /// </summary>
        private List<VoiceLoadData> requiredVoiceDataList = new List<VoiceLoadData>();

        /// <summary>
        /// ロードしたボイスデータ
        /// </summary>
        private Dictionary<int, List<BattleVoiceGroupData>> loadedVoiceDataDict = new Dictionary<int, List<BattleVoiceGroupData>>();

        /// <summary>
        /// ロード中のボイスデータのインデックス
        /// </summary>
        private int currentIndexOfRequiredData = 0;

        /// <summary>
        /// バトル共通のボイスタイプ
        /// </summary>
        private int commonVoiceType = 0;

        /// <summary>
        /// 再生中の音源
        /// </summary>
        private AudioSource playingAudioSource;
        /// <summary>
        /// 各ターゲットに対して中破以上のボイスを再生したかどうか
        /// キーはターゲットId（艦娘のみShipDataのId、敵艦はMapDataのId）
        /// </summary>
        private Dictionary<int, DamagedVoicePlayedData> damagedVoicePlayedDict = new Dictionary<int, DamagedVoicePlayedData>();

        /// <summary>
        /// 必要なボイスのデータのロード
        /// </summary>
        public void LoadRequiredVoiceData(int commonVoiceType, List<BattlePhaseScript> battlePhaseScriptList)
        {
            // Saved for every common-event Play method; a value of 0 or less also skips the Common
            // group request below.
            this.commonVoiceType = commonVoiceType;

            this.requiredVoiceDataList.Clear();
            if (commonVoiceType > 0)
            {
                // Example: commonVoiceType 12 adds the pair (12, 1), which LoadVoiceData turns
                // into the path Voices/Groups/vo_crew_012_01.
                this.requiredVoiceDataList.Add(new VoiceLoadData {ImageId = commonVoiceType , GroupId = (int) BattleVoiceGroupData.BattleVoiceGroup.Common});
            }

            // Only phases that have a cut-scene and whose actor ship's first crew is non-zero can
            // need a cut-scene voice; other phases add nothing.
            foreach (var process in battlePhaseScriptList.Where(x => x.BattleCutSceneType != BattleCutSceneType.None &&  x.ActorShip.GetFirstCrew() != 0))
            {
                // Phases with no crew master, or whose master has VoiceType 0 or below, are
                // skipped, so no cut-scene voice is requested for that crew.
                var crewMaster = SingletonClass<BattleLogicMasterModel>.Instance.GetCrewMasterById(process.ActorShip.GetFirstCrew());
                if (crewMaster != null && crewMaster.VoiceType > 0)
                {
                    int groupId = 0;
                    // Maps the phase's cut-scene type to the group number that ends the bundle
                    // path; PlayCutsceneVoice and HasCutsceneVoice map types to groups on their
                    // own and must agree with this switch.
                    switch (process.BattleCutSceneType)
                    {
                        case BattleCutSceneType.CannonAttack:
                            groupId = (int) BattleVoiceGroupData.BattleVoiceGroup.CannonCutScene;
                            break;
                        case BattleCutSceneType.DestroyShipTorpedoAttack:
                            groupId = (int) BattleVoiceGroupData.BattleVoiceGroup.TorpedoCutScene;
                            break;
                        case BattleCutSceneType.SubmarineTorpedoAttack:
                            groupId = (int) BattleVoiceGroupData.BattleVoiceGroup.SubmarineCutScene;
                            break;
                        case BattleCutSceneType.AirplaneBombAttack:
                            groupId = (int) BattleVoiceGroupData.BattleVoiceGroup.AirplaneCutScene;
                            break;
                    }

                    // The key is the crew master's VoiceType, not the crew id, because playback
                    // looks voices up by VoiceType.
                    VoiceLoadData tmp = new VoiceLoadData { ImageId = crewMaster.VoiceType, GroupId = groupId};
                    // Contains compares the struct field by field, so several phases with the same
                    // crew voice and group load one bundle: two cannon cut-scenes by a crew with
                    // VoiceType 7 give a single (7, 2) entry.
                    if (!this.requiredVoiceDataList.Contains(tmp))
                    {
                        this.requiredVoiceDataList.Add(tmp);
                    }
                }
            }

            // currentIndexOfRequiredData is reset here, so a second call starts from the first
            // entry of the new list.
            this.currentIndexOfRequiredData = 0;
            // Cleared before loading so lookups don't mix groups from an earlier request with the
            // new ones; until the chain finishes, play calls may see only part of the new data.
            this.loadedVoiceDataDict.Clear();
            // Starts the sequential chain; each later entry is fetched in a later frame.
            this.LoadVoiceData();
        }

        /// <summary>
        /// Requests every given voice image id in the four groups cannon, torpedo, submarine and
        /// airplane, with no de-duplication and no Common group, and leaves commonVoiceType
        /// unchanged. Example: {3, 7} gives 8 entries, (3,2) (3,3) (3,4) (3,5) and then the same
        /// four for 7.
        /// </summary>
        public void LoadVoiceDataForDebug(int[] voiceTypeArray)
        {
            int[] groupIds = new int[]{(int) BattleVoiceGroupData.BattleVoiceGroup.CannonCutScene,
                (int) BattleVoiceGroupData.BattleVoiceGroup.TorpedoCutScene,
                (int) BattleVoiceGroupData.BattleVoiceGroup.SubmarineCutScene,
                (int) BattleVoiceGroupData.BattleVoiceGroup.AirplaneCutScene};

            this.requiredVoiceDataList.Clear();
            foreach (var voiceImageId in voiceTypeArray)
            {
                foreach (var groupId in groupIds)
                {
                    VoiceLoadData voiceLoadData = new VoiceLoadData()
                    {
                        ImageId = voiceImageId,
                        GroupId = groupId,
                    };
                    this.requiredVoiceDataList.Add(voiceLoadData);
                }
            }

            this.currentIndexOfRequiredData = 0;
            this.loadedVoiceDataDict.Clear();
            this.LoadVoiceData();
        }

        /// <summary>
        /// ゲームボイスのロード
        /// </summary>
        private void LoadVoiceData()
        {
            // The chain stops once the index reaches the end of the list; an empty list loads
            // nothing.
            if (this.currentIndexOfRequiredData < this.requiredVoiceDataList.Count)
            {
                var requiredData = this.requiredVoiceDataList[this.currentIndexOfRequiredData];
                // Image id is zero-padded to three digits and group id to two; wider ids just
                // print longer, for example image 1234 in group 2 gives vo_crew_1234_02.
                string assetBundlePath = string.Format("Voices/Groups/vo_crew_{0:D3}_{1:D2}", requiredData.ImageId, requiredData.GroupId);

                // OnRetryHandling is passed as the failure handler for this load, and AddTo(this)
                // disposes the subscription when this component's GameObject is destroyed, which
                // also ends the chain.
                AssetLoader.LoadAsObservable<BattleVoiceGroupData>(assetBundlePath, true, OnRetryHandling)
                    .Subscribe(data =>
                    {
                        // requiredData is a local copy captured by this callback, so it still
                        // names the entry this load was for after the index has moved on.
                        if (!this.loadedVoiceDataDict.ContainsKey(requiredData.ImageId))
                        {
                            this.loadedVoiceDataDict.Add(requiredData.ImageId, new List<BattleVoiceGroupData>());
                        }

                        this.loadedVoiceDataDict[requiredData.ImageId].Add(data);
                        // Advancing only when a load finishes keeps the loads strictly one after
                        // another; the index tells the next call which entry to fetch.
                        ++this.currentIndexOfRequiredData;

                        // 同フレームで２回動くと正常に動作しなかったのでreactive を食わせる
                        this.DelayFrame(1).Subscribe(_ => { this.LoadVoiceData();});
                    }, err =>
                        {
                            // A failed bundle is logged and skipped, so one missing group does not
                            // stop the remaining entries from loading.
                            Debug.LogWarningFormat("Voice data {0} load failed.",assetBundlePath);
                            ++this.currentIndexOfRequiredData;
                            // 同フレームで２回動くと正常に動作しなかったのでreactive を食わせる
                            this.DelayFrame(1).Subscribe(_ => { this.LoadVoiceData();});
                        })
                    .AddTo(this);
            }
        }

        /// <summary>
        /// ボイスのロード失敗時のハンドリング
        /// </summary>
        /// <param name="exception"></param>
        /// <param name="retryEvent"></param>
        /// <param name="errorCriticalEvent"></param>
        /// <param name="ignoreEvent"></param>
        private void OnRetryHandling(AssetBundleException exception, Action retryEvent, Action errorCriticalEvent, Action ignoreEvent)
        {
            // Every load exception is answered with the ignore action; the retry and
            // critical-error actions are not invoked here.
            ignoreEvent.Invoke();
        }

        /// <summary>
        /// 開放
        /// </summary>
        public void Release()
        {
            // Only the loaded groups are dropped; the request list, load index, commonVoiceType
            // and per-target damage flags keep their values.
            this.loadedVoiceDataDict.Clear();
        }

        /// <summary>
        /// 指定されたボイスを再生
        /// </summary>
        private string PlaySpecificSound(int imageId, BattleVoiceGroupData.BattleVoiceGroup group, BattleVoiceData.BattleVoiceType type, int seed = 0)
        {
            // Lookup goes image id, then the first group with the matching VoiceGroup, then every
            // entry of the voice type; a miss at any step returns an empty string and plays
            // nothing.
            if (this.loadedVoiceDataDict != null && this.loadedVoiceDataDict.ContainsKey(imageId))
            {
                var voiceGroupData = this.loadedVoiceDataDict[imageId].FirstOrDefault(x => x.VoiceGroup == group);
                if (voiceGroupData != null)
                {
                    var voiceList = voiceGroupData.VoiceDataList.Where(x => x.VoiceType == type).ToList();

                    if (voiceList.Count > 0)
                    {
                        int id = 0;
                        // Seed 0 picks at random; Random.Range with int bounds excludes the upper
                        // bound, so 3 entries give an index from 0 to 2.
                        if (seed == 0)
                        {
                            id = UnityEngine.Random.Range(0, voiceList.Count);
                        }
                        else
                        {
                            // A non-zero seed picks a repeatable entry: seed 7 with 3 entries
                            // gives index 1.
                            id = seed % voiceList.Count;
                        }
                        var voiceData = voiceList[id];

                        // An entry without SoundData returns an empty string even if it has text,
                        // and any voice already playing keeps playing.
                        if (voiceData.VoiceData != null)
                        {
                            // Stopping the previous source first means a new voice cuts off the
                            // one this manager started before it.
                            if (this.playingAudioSource != null && this.playingAudioSource.isPlaying)
                            {
                                this.playingAudioSource.Stop();
                            }
                            // ボイスを出す
                            this.playingAudioSource = SingletonMonoBehaviour<SoundManager>.Instance.PlayVoice(voiceData.VoiceData);

                            // The line text goes back to cut-scene callers; the common-event
                            // wrappers discard it.
                            return voiceData.VoiceString;
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// 指定されたボイスのデータが存在しているかを取得
        /// </summary>
        private bool HasSpecificVoiceData(int imageId, BattleVoiceGroupData.BattleVoiceGroup group, BattleVoiceData.BattleVoiceType type)
        {
            // Same lookup as PlaySpecificSound, but it only counts entries of the type, does not
            // look at their SoundData and plays nothing.
            if (this.loadedVoiceDataDict != null && this.loadedVoiceDataDict.ContainsKey(imageId))
            {
                var voiceGroupData = this.loadedVoiceDataDict[imageId].FirstOrDefault(x => x.VoiceGroup == group);
                if (voiceGroupData != null)
                {
                    var voiceList = voiceGroupData.VoiceDataList.Where(x => x.VoiceType == type).ToList();

                    if (voiceList.Count > 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 小破のボイスを再生
        /// </summary>
        public void PlaySmallDamagedVoice()
        {
            // Each common-event method from here on plays from the Common group under
            // commonVoiceType and discards the returned text; if that id was not loaded, nothing
            // plays.
            this.PlaySpecificSound(this.commonVoiceType, BattleVoiceGroupData.BattleVoiceGroup.Common, BattleVoiceData.BattleVoiceType.Damaged);
        }

        /// <summary>
        /// 大破のボイスを再生
        /// </summary>
        public void PlayLargelyDamagedVoice()
        {
            this.PlaySpecificSound(this.commonVoiceType, BattleVoiceGroupData.BattleVoiceGroup.Common, BattleVoiceData.BattleVoiceType.LargelyDamaged);
        }

        /// <summary>
        /// 撃沈されたときのボイスを再生
        /// </summary>
        public void PlaySankVoice()
        {
            this.PlaySpecificSound(this.commonVoiceType, BattleVoiceGroupData.BattleVoiceGroup.Common, BattleVoiceData.BattleVoiceType.Sank);
        }

        /// <summary>
        /// 出撃時のボイスを再生
        /// </summary>
        public void PlayEntryVoice()
        {
            this.PlaySpecificSound(this.commonVoiceType, BattleVoiceGroupData.BattleVoiceGroup.Common, BattleVoiceData.BattleVoiceType.Entry);
        }

        /// <summary>
        /// エンカウント時のボイスを再生
        /// </summary>
        public void PlayEncountVoice()
        {
            this.PlaySpecificSound(this.commonVoiceType, BattleVoiceGroupData.BattleVoiceGroup.Common, BattleVoiceData.BattleVoiceType.Encount);
        }

        /// <summary>
        /// 先制攻撃が成功した時のボイスを再生
        /// </summary>
        public void PlayPreemptiveAttackVoice()
        {
            this.PlaySpecificSound(this.commonVoiceType, BattleVoiceGroupData.BattleVoiceGroup.Common, BattleVoiceData.BattleVoiceType.PreemptiveAttack);
        }

        /// <summary>
        /// 大破敗退のボイスを再生
        /// </summary>
        public void PlayLoseVoice()
        {
            this.PlaySpecificSound(this.commonVoiceType, BattleVoiceGroupData.BattleVoiceGroup.Common, BattleVoiceData.BattleVoiceType.Lose);
        }

        /// <summary>
        /// 辛勝のボイスを再生
        /// </summary>
        public void PlayNarrowVictoryVoice()
        {
            this.PlaySpecificSound(this.commonVoiceType, BattleVoiceGroupData.BattleVoiceGroup.Common, BattleVoiceData.BattleVoiceType.NarrowVictory);
        }

        /// <summary>
        /// 勝利のボイスを再生
        /// </summary>
        public void PlayVictoryVoice()
        {
            this.PlaySpecificSound(this.commonVoiceType, BattleVoiceGroupData.BattleVoiceGroup.Common, BattleVoiceData.BattleVoiceType.Victory);
        }

        /// <summary>
        /// 会敵内容が「有利」のボイスを再生
        /// </summary>
        public void PlayAdvantageousApproachVoice()
        {
            this.PlaySpecificSound(this.commonVoiceType, BattleVoiceGroupData.BattleVoiceGroup.Common, BattleVoiceData.BattleVoiceType.AdvantageousApproach);
        }

        /// <summary>
        /// 会敵内容が「不利」のボイスを再生
        /// </summary>
        public void PlayDisadvantageousApproachVoice()
        {
            this.PlaySpecificSound(this.commonVoiceType, BattleVoiceGroupData.BattleVoiceGroup.Common, BattleVoiceData.BattleVoiceType.DisadvantageousApproach);
        }

        /// <summary>
        /// ２ターン目に切り替わったときのボイスを再生
        /// </summary>
        public void PlaySwitchToTurn2Voice()
        {
            this.PlaySpecificSound(this.commonVoiceType, BattleVoiceGroupData.BattleVoiceGroup.Common, BattleVoiceData.BattleVoiceType.SwitchToTurn2);
        }

        /// <summary>
        /// ３ターン目に切り替わったときのボイスを再生
        /// </summary>
        public void PlaySwitchToTurn3Voice()
        {
            this.PlaySpecificSound(this.commonVoiceType, BattleVoiceGroupData.BattleVoiceGroup.Common, BattleVoiceData.BattleVoiceType.SwitchToTurn3);
        }

        /// <summary>
        /// 中破のボイスを再生
        /// </summary>
        public void PlayMiddleDamagedVoice()
        {
            this.PlaySpecificSound(this.commonVoiceType, BattleVoiceGroupData.BattleVoiceGroup.Common, BattleVoiceData.BattleVoiceType.MiddleDamaged);
        }

        /// <summary>
        /// 会敵内容が分からかったときに再生されるボイス
        /// </summary>
        public void PlayNeutralApproachVoice()
        {
            this.PlaySpecificSound(this.commonVoiceType, BattleVoiceGroupData.BattleVoiceGroup.Common, BattleVoiceData.BattleVoiceType.NeutralApproach);
        }

        /// <summary>
        /// 敵を撃沈時に再生されるボイス
        /// </summary>
        public void PlayEnemySankVoice()
        {
            this.PlaySpecificSound(this.commonVoiceType, BattleVoiceGroupData.BattleVoiceGroup.Common, BattleVoiceData.BattleVoiceType.EnemySank);
        }

        /// <summary>
        /// 指定マスターIdとダメージ状態に応じてボイスを再生
        /// </summary>
        public void PlayDamagedVoice(int targetId, BattleDamageState damageState)
        {
            // Dictionary にない場合初期化する
            if (!this.damagedVoicePlayedDict.ContainsKey(targetId))
            {
                // A target seen for the first time starts with all three flags false.
                this.damagedVoicePlayedDict.Add(targetId, new DamagedVoicePlayedData());
            }
            // DamagedVoicePlayedData is a struct, so this is a copy; the write-back after the
            // switch is what stores the updated flags.
            var playedData = this.damagedVoicePlayedDict[targetId];

            // ダメージ状態に応じてボイス再生
            switch (damageState)
            {
                // Damage states other than these three play nothing, but the target still keeps
                // its dictionary entry.
                case BattleDamageState.LowDamaged:
                    // Each damage level plays at most once per target id: a second LowDamaged for
                    // target 10 does nothing, but a later MediumDamaged for it still plays.
                    if (!playedData.IsSmallDamagePlayed)
                    {
                        // The line comes from the common voice, not from the target, so every
                        // target draws on the same set of lines.
                        this.PlaySmallDamagedVoice();
                        playedData.IsSmallDamagePlayed = true;
                    }
                    break;
                case BattleDamageState.MediumDamaged:
                    if (!playedData.IsMediumDamagePlayed)
                    {
                        this.PlayMiddleDamagedVoice();
                        playedData.IsMediumDamagePlayed = true;
                    }
                    break;
                case BattleDamageState.HighDamaged:
                    if (!playedData.IsLargeDamagePlayed)
                    {
                        this.PlayLargelyDamagedVoice();
                        playedData.IsLargeDamagePlayed = true;
                    }
                    break;
            }

            // 再生したデータで上書き
            this.damagedVoicePlayedDict[targetId] = playedData;
        }

        /// <summary>
        /// カットシーンのボイスを再生
        /// </summary>
        public string PlayCutsceneVoice(int crewId, BattleCutSceneType cutSceneType, int seed)
        {
            // crewId is a crew master id; the voice lookup then uses that master's VoiceType, the
            // same key LoadRequiredVoiceData used for its requests.
            var crewMaster = SingletonClass<BattleLogicMasterModel>.Instance.GetCrewMasterById(crewId);
            if (crewMaster != null)
            {
                // Starting values for cut-scene types the switch does not list: those look in the
                // cannon group for the general CutScene voice type.
                BattleVoiceGroupData.BattleVoiceGroup group = BattleVoiceGroupData.BattleVoiceGroup.CannonCutScene;
                BattleVoiceData.BattleVoiceType type = BattleVoiceData.BattleVoiceType.CutScene;

                switch (cutSceneType)
                {
                    case BattleCutSceneType.CannonAttack:
                        group = BattleVoiceGroupData.BattleVoiceGroup.CannonCutScene;
                        type = BattleVoiceData.BattleVoiceType.CannonCutScene;
                        break;
                    case BattleCutSceneType.DestroyShipTorpedoAttack:
                        group = BattleVoiceGroupData.BattleVoiceGroup.TorpedoCutScene;
                        type = BattleVoiceData.BattleVoiceType.TorpedoCutScene;
                        break;
                    case BattleCutSceneType.AirplaneBombAttack:
                        group = BattleVoiceGroupData.BattleVoiceGroup.AirplaneCutScene;
                        type = BattleVoiceData.BattleVoiceType.AirplaneCutScene;
                        break;
                    case BattleCutSceneType.SubmarineTorpedoAttack:
                        group = BattleVoiceGroupData.BattleVoiceGroup.SubmarineCutScene;
                        type = BattleVoiceData.BattleVoiceType.SubmarineCutScene;
                        break;
                }

                // seed is passed on unchanged, so 0 picks at random and other values pick
                // repeatably; an unknown crew returns an empty string.
                return this.PlaySpecificSound(crewMaster.VoiceType, group, type, seed);
            }

            return string.Empty;
        }

        /// <summary>
        /// カットシーンのボイスデータが存在するかどうかの確認
        /// </summary>
        /// <param name="crewId"></param>
        /// <param name="cutSceneType"></param>
        /// <returns></returns>
        public bool HasCutsceneVoice(int crewId, BattleCutSceneType cutSceneType)
        {
            var crewMaster = SingletonClass<BattleLogicMasterModel>.Instance.GetCrewMasterById(crewId);
            if (crewMaster != null)
            {
                // Uses the same type-to-group mapping as PlayCutsceneVoice; the two switches have
                // to change together or this check stops matching what is played.
                BattleVoiceGroupData.BattleVoiceGroup group = BattleVoiceGroupData.BattleVoiceGroup.CannonCutScene;
                BattleVoiceData.BattleVoiceType type = BattleVoiceData.BattleVoiceType.CutScene;

                switch (cutSceneType)
                {
                    case BattleCutSceneType.CannonAttack:
                        group = BattleVoiceGroupData.BattleVoiceGroup.CannonCutScene;
                        type = BattleVoiceData.BattleVoiceType.CannonCutScene;
                        break;
                    case BattleCutSceneType.DestroyShipTorpedoAttack:
                        group = BattleVoiceGroupData.BattleVoiceGroup.TorpedoCutScene;
                        type = BattleVoiceData.BattleVoiceType.TorpedoCutScene;
                        break;
                    case BattleCutSceneType.AirplaneBombAttack:
                        group = BattleVoiceGroupData.BattleVoiceGroup.AirplaneCutScene;
                        type = BattleVoiceData.BattleVoiceType.AirplaneCutScene;
                        break;
                    case BattleCutSceneType.SubmarineTorpedoAttack:
                        group = BattleVoiceGroupData.BattleVoiceGroup.SubmarineCutScene;
                        type = BattleVoiceData.BattleVoiceType.SubmarineCutScene;
                        break;
                }

                // Lets callers test before playing; an id whose bundle has not finished loading
                // reports false.
                return this.HasSpecificVoiceData(crewMaster.VoiceType, group, type);
            }

            return false;
        }
    }
}
