using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace Marine.Battle.CameraWork
{
    /// <summary>
    /// SDバトルのカメラ. Plays the camera work lists of the entry, encount, battle and result
    /// phases around the two fleets, and lays focuses over them (an SD attack, a cut-scene actor,
    /// a hit, a sinking ship, the preemptive attack). A focus blends the camera from the camera
    /// work's pose to its own pose; ending the focus blends it back.
    /// </summary>
    public class BattleCameraController : MonoBehaviour
    {
        [SerializeField]
        private Camera mainCamera;

        /// <summary>
        /// 自艦隊 (its position is the fleet's centre) and the null at its front
        /// </summary>
        [SerializeField, Header("自艦隊")]
        private Transform playerShipsTr;
        [SerializeField]
        private Transform playerShipsFrontTr;

        /// <summary>
        /// 敵艦隊 and the null at its front
        /// </summary>
        [SerializeField, Header("敵艦隊")]
        private Transform enemyShipsTr;
        [SerializeField]
        private Transform enemyShipsFrontTr;

        [SerializeField, Header("エントリーのカメラワーク")]
        private BattleCameraWorkList entryCameraWorkList;
        [SerializeField, Header("エンカウントのカメラワーク")]
        private BattleCameraWorkList encountCameraWorkList;
        [SerializeField, Header("バトルのカメラワーク (繰り返し)")]
        private BattleCameraWorkList battleCameraWorkList;
        [SerializeField, Header("リザルトのカメラワーク")]
        private BattleCameraWorkList resultCameraWorkList;

        [SerializeField, Header("SD攻撃フォーカスのパラメーター")]
        private BattleCameraParameter cameraParameter;

        [SerializeField, Header("SDバトルのカメラの基本位置と注視点パターンExcelデータ")]
        private SDBattleCameraBasePositionExcelData sdBattleCameraBasePosition;

        /// <summary>
        /// エントリーのフラグシップスキル表示 (before the first entry camera work)
        /// </summary>
        public Action ShowFlagshipSkillAction { get; set; }
        /// <summary>
        /// 警告帯の表示 (before the second entry camera work)
        /// </summary>
        public Action ShowWarningBeltAction { get; set; }
        /// <summary>
        /// エンカウントの通常UI (before the first encount camera work)
        /// </summary>
        public Action ShowEncountNormalUIAction { get; set; }
        /// <summary>
        /// 敵艦名の表示 (before the second encount camera work)
        /// </summary>
        public Action ShowEnemyShipsNameAction { get; set; }
        /// <summary>
        /// 敵のフラグシップスキル表示 (before the third encount camera work)
        /// </summary>
        public Action ShowEnemyFlagshipSkillAction { get; set; }
        public Action OnEntryCameraworkCompleted { get; set; }
        public Action OnEncountCameraworkCompleted { get; set; }

        /// <summary>
        /// The phase the camera is in. The controller sets Entry and Encount itself when it starts
        /// their camera work; the executor sets Battle.
        /// </summary>
        public BattlePhase BattlePhase { get; set; } = BattlePhase.Entry;

        /// <summary>Centre of the fleets when SetCameraReferencePosition ran (base of DontFollow)</summary>
        private Vector3 referencePosition;

        private bool isCameraWorkEnabled = false;
        private Sequence cameraWorkSequence;
        private global::Marine.Battle.CameraWork.CameraWork currentWork;
        private float workProgress;
        private Vector3 workStartPosition;

        private float focusWeight = 0f;
        private Vector3 focusPosition;
        private Vector3 focusLookAt;
        private Tween focusTween;

        #region カメラワーク

        /// <summary>
        /// エントリーのカメラワークを始める. The flagship skill and the warning belt are shown on
        /// the way; OnEntryCameraworkCompleted is called at its end.
        /// </summary>
        public void StartCameraWork()
        {
            BattlePhase = BattlePhase.Entry;
            PlayCameraWorkList(entryCameraWorkList,
                new[] { ShowFlagshipSkillAction, ShowWarningBeltAction },
                () => Call(OnEntryCameraworkCompleted), false);
        }

        /// <summary>
        /// エンカウントのカメラワークを始める. OnEncountCameraworkCompleted is called at its end.
        /// </summary>
        public void StartEncountCameraWork()
        {
            BattlePhase = BattlePhase.Encount;
            PlayCameraWorkList(encountCameraWorkList,
                new[] { ShowEncountNormalUIAction, ShowEnemyShipsNameAction, ShowEnemyFlagshipSkillAction },
                () => Call(OnEncountCameraworkCompleted), false);
        }

        /// <summary>
        /// バトルのカメラワーク: the list repeats until another camera work starts.
        /// </summary>
        public void StartBattleCameraWork()
        {
            PlayCameraWorkList(battleCameraWorkList, null, null, true);
        }

        /// <summary>
        /// リザルトのカメラワーク: the camera keeps the last pose.
        /// </summary>
        public void StartResultCameraWork()
        {
            PlayCameraWorkList(resultCameraWorkList, null, null, false);
        }

        /// <summary>
        /// Stops the camera work; the camera stays where it is (a focus still applies).
        /// </summary>
        public void DisableCameraWork()
        {
            KillCameraWork();
            isCameraWorkEnabled = false;
        }

        /// <summary>
        /// Lets the camera work move the camera again and ends a focus, blending back over
        /// duration when isTween is set.
        /// </summary>
        public void ResumeCameraWork(bool isTween, float duration)
        {
            isCameraWorkEnabled = true;
            if (isTween)
            {
                BlendFocus(0f, duration, null);
            }
            else
            {
                StopFocusing();
            }
        }

        /// <summary>
        /// カメラの基準位置を更新: the fleets have been laid out, so the centre between them is
        /// the base of the camera works that follow nothing.
        /// </summary>
        public void SetCameraReferencePosition()
        {
            referencePosition = (playerShipsTr.position + enemyShipsTr.position) * 0.5f;
        }

        /// <summary>
        /// The cues run one before each camera work in turn (cues left over run after the last
        /// work), then onCompleted. A looping list without camera works does not loop.
        /// </summary>
        private void PlayCameraWorkList(BattleCameraWorkList list, Action[] cues, Action onCompleted, bool isLoop)
        {
            KillCameraWork();
            isCameraWorkEnabled = true;

            var works = (list != null && list.CameraWorkList != null) ? list.CameraWorkList : new List<global::Marine.Battle.CameraWork.CameraWork>();
            int cueCount = cues != null ? cues.Length : 0;
            var sequence = DOTween.Sequence();
            for (int i = 0; i < Math.Max(works.Count, cueCount); i++)
            {
                if (i < cueCount)
                {
                    var cue = cues[i];
                    sequence.AppendCallback(() => Call(cue));
                }
                if (i < works.Count)
                {
                    var work = works[i];
                    sequence.AppendCallback(() => BeginWork(work));
                    sequence.Append(DOTween.To(x => workProgress = x, 0f, 1f, work.MoveDuration).SetEase(ToEase(work.CameraMoveEaseMode)));
                    sequence.AppendInterval(work.EndDelay);
                }
            }
            if (onCompleted != null)
            {
                sequence.AppendCallback(() => onCompleted());
            }
            if (isLoop && works.Count > 0)
            {
                sequence.SetLoops(-1);
            }
            cameraWorkSequence = sequence;
            sequence.Play();
        }

        private void BeginWork(global::Marine.Battle.CameraWork.CameraWork work)
        {
            currentWork = work;
            workProgress = 0f;
            workStartPosition = transform.position;
        }

        private void KillCameraWork()
        {
            if (cameraWorkSequence != null)
            {
                cameraWorkSequence.Kill();
                cameraWorkSequence = null;
            }
        }

        /// <summary>
        /// The camera work's pose at progress t: 1 point stays at the start, 2 points move in a
        /// line, 4 points along a cubic curve through the two option points.
        /// </summary>
        private void GetCameraWorkPose(global::Marine.Battle.CameraWork.CameraWork work, float t, out Vector3 position, out Vector3 lookAt)
        {
            var basePos = GetFollowPosition(work);
            var start = work.GetStartPos(basePos, workStartPosition);
            var end = work.GetEndPos(basePos);
            switch (work.GetSpecifiedPointCount())
            {
                case 1:
                    position = start;
                    break;
                case 2:
                    position = Vector3.LerpUnclamped(start, end, t);
                    break;
                default:
                    var p1 = work.GetOptionPosDiv1(basePos);
                    var p2 = work.GetOptionPosDiv2(basePos);
                    float u = 1f - t;
                    position = start * (u * u * u) + p1 * (3f * u * u * t) + p2 * (3f * u * t * t) + end * (t * t * t);
                    break;
            }

            lookAt = GetFocusPosition(work.CameraFocusMode) + work.CameraFocusOffset;
            if (work.CameraFocusModeTo != CameraFocusModeTo.None)
            {
                // CameraFocusModeTo is CameraFocusMode one higher (None first).
                var to = GetFocusPosition((CameraFocusMode)((int)work.CameraFocusModeTo - 1)) + work.CameraFocusOffset;
                lookAt = Vector3.LerpUnclamped(lookAt, to, t);
            }
        }

        private Vector3 GetFocusPosition(CameraFocusMode mode)
        {
            switch (mode)
            {
                case CameraFocusMode.PlayerMain:
                    return playerShipsTr.position;
                case CameraFocusMode.Players:
                    return playerShipsFrontTr.position;
                case CameraFocusMode.EnemyMain:
                    return enemyShipsTr.position;
                case CameraFocusMode.Enemies:
                    return enemyShipsFrontTr.position;
                default:
                    return (playerShipsTr.position + enemyShipsTr.position) * 0.5f;
            }
        }

        /// <summary>
        /// The base the camera work's offsets are added to. The two-fleet modes put it behind the
        /// first fleet, CameraDistanceFromSub away on the line from the other fleet, so both stay
        /// in view.
        /// </summary>
        private Vector3 GetFollowPosition(global::Marine.Battle.CameraWork.CameraWork work)
        {
            switch (work.CameraMoveMode)
            {
                case CameraMoveMode.FollowPlayerMain:
                    return playerShipsTr.position;
                case CameraMoveMode.FollowPlayers:
                    return playerShipsFrontTr.position;
                case CameraMoveMode.FollowEnemyMain:
                    return enemyShipsTr.position;
                case CameraMoveMode.FollowEnemies:
                    return enemyShipsFrontTr.position;
                case CameraMoveMode.FollowPlayersEnemies:
                    return playerShipsTr.position + (playerShipsTr.position - enemyShipsTr.position).normalized * work.CameraDistanceFromSub;
                case CameraMoveMode.FollowEnemiesPlayers:
                    return enemyShipsTr.position + (enemyShipsTr.position - playerShipsTr.position).normalized * work.CameraDistanceFromSub;
                default:
                    return referencePosition;
            }
        }

        private static Ease ToEase(CameraMoveEaseMode mode)
        {
            switch (mode)
            {
                case CameraMoveEaseMode.EaseIn:
                    return Ease.InQuad;
                case CameraMoveEaseMode.EaseOut:
                    return Ease.OutQuad;
                case CameraMoveEaseMode.EaseInOut:
                    return Ease.InOutQuad;
                default:
                    return Ease.Linear;
            }
        }

        #endregion

        #region フォーカス

        /// <summary>
        /// SD攻撃フォーカス: from behind the actor towards the target, in the order start, stay,
        /// back, end delay of the camera parameter.
        /// </summary>
        public void StartSDAttackFocus(Transform actorTr, Transform targetTr, bool isPlayer)
        {
            SetFocusBehind(actorTr, targetTr.position, isPlayer);
            var sequence = DOTween.Sequence();
            sequence.Append(FocusWeightTween(1f, cameraParameter.SdAttackFocusStartDuration));
            sequence.AppendInterval(cameraParameter.SdAttackFocusStayDuration);
            sequence.Append(DOTween.To(x => focusWeight = x, 1f, 0f, cameraParameter.SdAttackFocusBackDuration));
            sequence.AppendInterval(cameraParameter.SdAttackFocusEndDelay);
            SetFocusTween(sequence);
        }

        /// <summary>
        /// カットシーン前の攻撃艦のアップ. The returned tween ends when the camera is on the actor;
        /// the focus stays until it is finished.
        /// </summary>
        public Tween StartCutsceneFocus(Transform actorTr, bool isPlayer)
        {
            var lookAt = actorTr.position + actorTr.forward * cameraParameter.SdAttackFocusCameraDepth;
            SetFocusBehind(actorTr, lookAt, isPlayer);
            var tween = FocusWeightTween(1f, cameraParameter.SdAttackFocusStartDuration);
            SetFocusTween(tween);
            return tween;
        }

        /// <summary>
        /// カットシーン後の着弾: the camera looks at the target from behind the actor.
        /// </summary>
        public void StartCutsceneHitFocus(Transform targetTr, Transform actorTr, bool isPlayer, bool isSank)
        {
            SetFocusBehind(actorTr, targetTr.position, isPlayer);
            // A sinking target is held in view at once, a plain hit is approached.
            BlendFocus(1f, isSank ? 0f : cameraParameter.SdAttackFocusStartDuration, null);
        }

        /// <summary>
        /// 撃沈フォーカス: the camera turns to the sinking ship (from the attacker's side when
        /// there is one) and stays until FinishFocus.
        /// </summary>
        public void StartSankFocus(Transform targetTr, Transform actorTr, bool isPlayer, bool isTween)
        {
            var from = actorTr != null ? actorTr.position : targetTr.position - targetTr.forward * cameraParameter.SdAttackFocusCameraDepth;
            var direction = (targetTr.position - from).normalized;
            focusLookAt = targetTr.position;
            focusPosition = targetTr.position - direction * cameraParameter.SdAttackFocusCameraDepth
                + Vector3.up * cameraParameter.SdAttackFocusCameraHeight;
            BlendFocus(1f, isTween ? cameraParameter.SdAttackFocusStartDuration : 0f, null);
        }

        /// <summary>
        /// 第一雷撃戦: the camera takes the table's position for the engage type and formation,
        /// in front of the player fleet.
        /// </summary>
        public void StartPlayerFocusPreemptive(int engageType, int formationId)
        {
            var data = sdBattleCameraBasePosition.param.FirstOrDefault(x => x.EngageType == engageType && x.PlayerFormationId == formationId);
            SetFocusFromTable(data, playerShipsTr, enemyShipsTr);
        }

        /// <summary>
        /// 第一雷撃戦: the same for the enemy fleet.
        /// </summary>
        public void StartEnemyFocusPreemptive(int engageType, int formationId)
        {
            var data = sdBattleCameraBasePosition.param.FirstOrDefault(x => x.EngageType == engageType && x.EnemyFormationId == formationId);
            SetFocusFromTable(data, enemyShipsTr, playerShipsTr);
        }

        /// <summary>
        /// Ends a focus over duration, then calls onCompleted.
        /// </summary>
        public void FinishFocus(float duration, Action onCompleted)
        {
            BlendFocus(0f, duration, onCompleted);
        }

        /// <summary>
        /// Ends a focus at once.
        /// </summary>
        public void StopFocusing()
        {
            SetFocusTween(null);
            focusWeight = 0f;
        }

        /// <summary>
        /// The focus pose behind the actor (the camera parameter's depth, side and height) looking
        /// at lookAt. The side is to the right of the player's ships and the left of the enemy's.
        /// </summary>
        private void SetFocusBehind(Transform actorTr, Vector3 lookAt, bool isPlayer)
        {
            var direction = (lookAt - actorTr.position).normalized;
            var side = Vector3.Cross(Vector3.up, direction) * (isPlayer ? 1f : -1f);
            focusPosition = actorTr.position - direction * cameraParameter.SdAttackFocusCameraDepth
                + side * cameraParameter.SdAttackFocusCameraSideWidth
                + Vector3.up * cameraParameter.SdAttackFocusCameraHeight;
            focusLookAt = lookAt;
        }

        /// <summary>
        /// As the camera checker places it: front, right and up from the focused fleet towards
        /// the other, looking at the point between the two fleets that AimPositionRate gives.
        /// Without a row for the ids the focus is left as it is.
        /// </summary>
        private void SetFocusFromTable(SDBattleCameraBasePositionExcelData.Param data, Transform focusedTr, Transform otherTr)
        {
            if (data == null)
            {
                return;
            }
            var front = (otherTr.position - focusedTr.position).normalized;
            var right = Quaternion.Euler(0f, 90f, 0f) * front;
            focusPosition = focusedTr.position + front * data.CameraPosFront + right * data.CameraPosRight + Vector3.up * data.CameraPosUp;
            focusLookAt = Vector3.Lerp(focusedTr.position, otherTr.position, data.AimPositionRate) + Vector3.up * data.AimPositionUp;
            SetFocusTween(null);
            focusWeight = 1f;
        }

        private void BlendFocus(float weight, float duration, Action onCompleted)
        {
            if (duration <= 0f)
            {
                SetFocusTween(null);
                focusWeight = weight;
                if (onCompleted != null)
                {
                    onCompleted();
                }
                return;
            }
            var tween = FocusWeightTween(weight, duration);
            if (onCompleted != null)
            {
                tween.OnComplete(() => onCompleted());
            }
            SetFocusTween(tween);
        }

        /// <summary>
        /// From the weight now to weight (the start is taken here, also for a tween put in a
        /// sequence).
        /// </summary>
        private Tween FocusWeightTween(float weight, float duration)
        {
            return DOTween.To(x => focusWeight = x, focusWeight, weight, duration);
        }

        /// <summary>
        /// A new focus replaces the one running.
        /// </summary>
        private void SetFocusTween(Tween tween)
        {
            if (focusTween != null && focusTween != tween)
            {
                focusTween.Kill();
            }
            focusTween = tween;
        }

        #endregion

        /// <summary>
        /// The camera work's pose, blended with the focus pose by the focus weight.
        /// </summary>
        private void LateUpdate()
        {
            if (!isCameraWorkEnabled && focusWeight <= 0f)
            {
                return;
            }

            var position = transform.position;
            var lookAt = transform.position + transform.forward;
            if (isCameraWorkEnabled && currentWork != null)
            {
                GetCameraWorkPose(currentWork, workProgress, out position, out lookAt);
                mainCamera.fieldOfView = currentWork.CameraFieldOfView;
            }
            if (focusWeight > 0f)
            {
                position = Vector3.Lerp(position, focusPosition, focusWeight);
                lookAt = Vector3.Lerp(lookAt, focusLookAt, focusWeight);
            }
            transform.position = position;
            transform.LookAt(lookAt);
        }

        private void OnDestroy()
        {
            KillCameraWork();
            SetFocusTween(null);
        }

        private static void Call(Action action)
        {
            if (action != null)
            {
                action();
            }
        }
    }
}
