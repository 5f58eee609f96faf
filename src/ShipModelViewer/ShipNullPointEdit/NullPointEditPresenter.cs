/*
 * Drives the null-marker editing screen. On Start it copies the ship's stored marker data into a
 * temporary working copy, wires the UI, camera and cursor events to handlers, and initializes the
 * sub-presenters. Arrow drags, typed coordinates, the rotation slider and the drop button move the
 * highlighted marker through nullObjectCursor. Each then writes the marker's local position and
 * angles into the working copy for the current marker type via SaveToTemporary. Finished moves
 * raise a Move event on the shared NullObjectEventListener, whose handler pushes the previous
 * position onto the undo stack. Save clones the working copy back into SharedData, while Cancel
 * leaves SharedData as it was.
 */
using System;
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using System.Linq;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
    /// <summary>
    /// NullPointEditPresenter
    /// </summary>
    public class NullPointEditPresenter : MonoBehaviour
    {
        [SerializeField, Header("NullPointEditView")] NullPointEditView view;
        [SerializeField, Header("説明画面")] InstructionScreen instructionScreen;
        [SerializeField, Header("カメラの制御を行うManager")] CameraManager cameraManager;
        [SerializeField, Header("カメラ位置の設定UI")] CameraPositionUIPresenter cameraPositionUI;
        [SerializeField, Header("ヌルオブジェクトのコントロールUI")] NullObjectControllUIPresenter nullObjectControllUI;
        [SerializeField, Header("ヌルオブジェクトのボタン")] NullObjectButtonCorePresenter nullObjectButton;
        [SerializeField, Header("ヌルタイプのボタン")] NullTypeButtonPresenter nullTypeButton;
        [SerializeField, Header("モデル回転スライダー(たて)")] SliderWithValueLabelPresenter verticalRotationSlider;
        [SerializeField, Header("ヌルオブジェクトのカーソル")] NullObjectCursorCorePresenter nullObjectCursor;
        [SerializeField, Header("モデル回転スライダー(よこ)")] SliderWithValueLabelPresenter horizontalRotationSlider;
        [SerializeField, Header("カメラズームスライダー")] SliderWithValueLabelPresenter cameraZoomSlider;
        [SerializeField, Header("ヌルオブジェクトの横に表示するテキスト")] NullObjectTextCorePresenter nullObjectText;
        [SerializeField, Header("球のサイズのスライダー")] SliderWithValueLabelPresenter sphereSizeSlider;
        [SerializeField, Header("Undo実行UI")] NullObjectUndoUI undoUI;

        /// <summary>
        /// Working copy of the marker data for every type; edits write here, and only Save copies
        /// it back to SharedData, so Cancel discards the session's changes.
        /// </summary>
        private NullPointEditModel model = new NullPointEditModel();
        /// <summary>
        /// Position the highlighted marker had before the edit in progress; the Move handler pushes
        /// this onto the undo stack and then refreshes it to the new position.
        /// </summary>
        private Vector3 lastNullObjectLocalPosition;
        /// <summary>
        /// Undo stack for the current marker type only; it is cleared whenever the type changes,
        /// because entries hold slot indices that SaveToTemporary resolves against the current
        /// type.
        /// </summary>
        private NullObjectUndo undo = new NullObjectUndo();

        private const float RaycastMaxDistance = 9999999f;

        private const string HeaderTextSelect = "選択ボタンを押すと編集開始";
        private const string HeaderTextEdit = "船をクリックするとヌルオブジェクトが設置されます";

        /// <summary>
        /// Order matters here: TemporaryData must exist before ReloadNullObjects reads it, and
        /// markers must be placed before nullObjectButton and nullObjectText are initialized from
        /// nullObjectCursor.Exists().
        /// </summary>
        void Start()
        {
            // NOTE: AwakeでInstanceを呼んでつなげると他の初期化に影響するので
            //       Startでの初期化となっています。
            //       因果関係が分からない限りはAwakeの初期化は避けましょう。
            model.TemporaryData = new NullObjectTempraryAssetInfo(SingletonMonoBehaviour<SharedData>.Instance.BattleShipModel.NullObjectInfo);

            view.InstructionOpenButton.OnClickAsObservable().Subscribe(_ => instructionScreen.Open());

            // SetUndoAction subscribes to the shared event listener, so Move events raised by the
            // handlers wired below reach the undo stack.
            SetUndoAction();
            SetDropButtonAction();
            SetRotationSliderAction();
            SetPositionAction();

            nullObjectControllUI
                .OnChangeTextToggleAsObservable()
                .Subscribe(isOn => nullObjectText.SetTextActive(isOn));

            nullObjectControllUI
                .OnChangeLineToggleAsObservable()
                .Subscribe(isOn => nullObjectCursor.SetLineAlways(isOn));

            cameraPositionUI
                .OnChangeViewAsObservable()
                .Subscribe(viewType => ChangeView(viewType));

            cameraManager.Initialize(Camera.main);
            RebuildHeader(State.Entry);
            // The type button's index starts at 0, so CurrentType is the first entry of its array
            // and that type's saved markers are placed here.
            ReloadNullObjects();

            // Takes the per-slot existence flags after ReloadNullObjects, so the buttons reflect
            // which slots already hold a marker.
            nullObjectButton.Initialize(nullObjectCursor.Exists());
            horizontalRotationSlider.Initialize();
            verticalRotationSlider.Initialize();
            cameraZoomSlider.Initialize();

            // 艦モデル名
            view.ShipNameText.text = SingletonMonoBehaviour<SharedData>.Instance.MeshName;
            // テクスチャ名
            view.TextureNameText.text = SingletonMonoBehaviour<SharedData>.Instance.TextureName;

            nullObjectText.Initialize(nullObjectCursor.Exists(), nullObjectCursor.GetWorldPositions());
            cameraPositionUI.Initialize();
            nullObjectCursor.Initialize();
            // Subscribes Next to the type button's click before SetNullTypeButtonAction adds its
            // own handler further down. On each click the type therefore advances first, and the
            // reload sees the new type.
            nullTypeButton.Initialize();
            nullObjectControllUI.Initialize();
            instructionScreen.Initialize();
            sphereSizeSlider.Initialize();
            undoUI.Initialize();

            // Sets a uniform sphere scale from the slider; a value of 0.5 gives (0.5, 0.5, 0.5).
            sphereSizeSlider.OnSliderValueChangedAsObservable().Subscribe(value => nullObjectCursor.SetSphereScale(value * Vector3.one));

            cameraManager
                .OnChangeCameraAsObservable()
                .Subscribe(_ => FitNullObjectText());

            SetArrowAction();
            SetNullTypeButtonAction();
            SetCameraResetButtonAction();
            SetNullObjectRemoveButtonAction();
            SetNullObjectButtonClickAction();
            SetModelRotationSliderAction();
            SetCameraZoomSliderAction();
            SetSaveButtonAction();
            SetCencelButtonAction();
        }

        private void SetDropButtonAction()
        {
            // A drop only applies while a marker is highlighted. Afterwards the position field is
            // synced and a Move event records the pre-drop position for undo.
            nullObjectControllUI
                .OnClickDropButtonAsObservable()
                .Where(_ => nullObjectButton.IsHighlight)
                .Subscribe(_ =>
                {
                    // nullObjectを落とす
                    DropNullObject(nullObjectButton.HighlightIndex);
                    FitNullObjectText();
                    nullObjectControllUI.SetLocalPosition(nullObjectCursor.GetLocalPosition(nullObjectButton.HighlightIndex));

                    // Undoに登録
                    SingletonClass<NullObjectEventListener>.Instance.Set(NullObjectEvent.Move);
                });
        }

        /// <summary>
        /// The enter stream records a Move for undo, while the change stream only moves the marker
        /// and updates the working copy. A run of keystrokes therefore yields one undo entry once
        /// input is confirmed. Both streams ignore input during an arrow drag, when the drag
        /// handler is writing the same field.
        /// </summary>
        private void SetPositionAction()
        {
            // 座標入力を行った場合
            nullObjectControllUI
                .OnEnterPositionAsObservable()
                // Guard
                .Where(_ => nullObjectButton.IsHighlight)
                .Where(_ => !nullObjectCursor.IsDrag)
                .Subscribe(localPosition =>
                {
                    // Reads back the marker's current rotation, so only the position changes in
                    // the saved entry.
                    nullObjectCursor.SetLocalPosition(nullObjectButton.HighlightIndex, localPosition);
                    Vector3 eulerAngles = nullObjectCursor.GetEulerAngles(nullObjectButton.HighlightIndex);

                    SaveToTemporary(nullObjectButton.HighlightIndex, localPosition, eulerAngles);
                    FitNullObjectText();

                    // Undoに登録
                    SingletonClass<NullObjectEventListener>.Instance.Set(NullObjectEvent.Move);
                });

            // 座標入力を行っている場合
            nullObjectControllUI
                .OnChangePositionAsObservable()
                // Guard
                .Where(_ => nullObjectButton.IsHighlight)
                .Where(_ => !nullObjectCursor.IsDrag)
                .Subscribe(localPosition =>
                {
                    nullObjectCursor.SetLocalPosition(nullObjectButton.HighlightIndex, localPosition);
                    Vector3 eulerAngles = nullObjectCursor.GetEulerAngles(nullObjectButton.HighlightIndex);

                    SaveToTemporary(nullObjectButton.HighlightIndex, localPosition, eulerAngles);
                    FitNullObjectText();
                });
        }

        /// <summary>
        /// Only yaw is edited. The slider value becomes the Y angle, so 45 gives (0, 45, 0), and
        /// any X or Z rotation is replaced in both the marker and the working copy.
        /// </summary>
        private void SetRotationSliderAction()
        {
            nullObjectControllUI
                .OnChangeRotationSliderAsObservable()
                .Where(_ => nullObjectButton.IsHighlight)
                .Subscribe(value =>
                {
                    Vector3 eulerAngles = new Vector3(0, value, 0);
                    // model
                    nullObjectCursor.SetEulerAngles(nullObjectButton.HighlightIndex, eulerAngles);
                    Vector3 localPosition = nullObjectCursor.GetLocalPosition(nullObjectButton.HighlightIndex);

                    SaveToTemporary(nullObjectButton.HighlightIndex, localPosition, eulerAngles);
                });

            // Rotate events are raised only on slider release or confirmed text input, not on
            // every step of a slider drag.
            nullObjectControllUI
                .OnReleaseRotationSliderAsObservable()
                .Where(_ => nullObjectButton.IsHighlight)
                .Subscribe(value => SingletonClass<NullObjectEventListener>.Instance.Set(NullObjectEvent.Rotate));

            // NOTE: InputFieldで回転値入力後に、InputField以外をクリックした時
            nullObjectControllUI.OnEnterRotationSliderValueAsObservable()
                .Where(_ => nullObjectButton.IsHighlight)
                .Subscribe(value => SingletonClass<NullObjectEventListener>.Instance.Set(NullObjectEvent.Rotate));
        }

        /// <summary>
        /// 何かの操作を行った時の動作& UIを変化させます。
        /// </summary>
        private void SetUndoAction()
        {
            // Create, Delete and Rotate events pass through without adding an undo entry; only
            // Move is recorded.
            SingletonClass<NullObjectEventListener>.Instance.OnListenEventAsObservable().Subscribe(type =>
            {
                switch (type)
                {
                    case NullObjectEvent.Create:
                    case NullObjectEvent.Delete:
                        break;
                    case NullObjectEvent.Move:
                        // With a negative highlight index the move cannot be tied to a slot, so it
                        // is logged and nothing is pushed or shown.
                        if(nullObjectButton.HighlightIndex < 0)
                        {
                            Debug.LogError("配列外アクセス: " + nullObjectButton.HighlightIndex + ", " + type);
                            break;
                        }

                        // Records the position from before the move: lastNullObjectLocalPosition
                        // is set when a marker is selected, when an arrow drag starts, and after
                        // each recorded move or undo.
                        undo.Push(new NullObjectEventData
                        {
                            Event = type,
                            Index = nullObjectButton.HighlightIndex,
                            LocalPosition = lastNullObjectLocalPosition
                        });
                        // Becomes the baseline for the next move, so consecutive moves undo one
                        // step at a time: moving A to B to C pushes A, then B.
                        lastNullObjectLocalPosition = nullObjectCursor.GetLocalPosition(nullObjectButton.HighlightIndex);

                        // UI
                        undoUI.SetText(type);
                        undoUI.SetButtonActive(true);
                        break;
                    case NullObjectEvent.Rotate:
                        break;
                    default:
                        Debug.LogError("Unknown NullObjectEvent: " + type);
                        break;
                }
            }).AddTo(gameObject);

            // Undoボタン
            undoUI.OnUndoAsObservable().Subscribe(_ =>
            {
                // Guards against the button firing with nothing left, so Pop never runs on an
                // empty stack.
                if (undo.IsEmpty)
                    return;

                var data = undo.Pop();
                switch (data.Event)
                {
                    case NullObjectEvent.Create:
                    case NullObjectEvent.Delete:
                        break;
                    case NullObjectEvent.Move:
                        // Re-highlights the slot without the second-click actions, so undo never
                        // moves the camera or spawns an effect. FocusNullObject also sets
                        // lastNullObjectLocalPosition, which the restored position then
                        // overwrites.
                        FocusNullObject(data.Index, false);
                        nullObjectCursor.SetLocalPosition(data.Index, data.LocalPosition);
                        nullObjectControllUI.SetLocalPosition(data.LocalPosition);
                        // Writes the restored position, with the marker's current angles, into the
                        // working copy so that Save keeps the undone state.
                        SaveToTemporary(data.Index, data.LocalPosition, nullObjectCursor.GetEulerAngles(data.Index));
                        // After undoing C back to B, the next move again records B as its starting
                        // point.
                        lastNullObjectLocalPosition = data.LocalPosition;
                        break;
                    case NullObjectEvent.Rotate:
                        FocusNullObject(data.Index, false);
                        nullObjectCursor.SetEulerAngles(data.Index, data.EulerAngles);
                        nullObjectControllUI.SetSliderRotation(data.EulerAngles);
                        break;
                    default:
                        Debug.LogError("Unknown Event");
                        break;
                }

                // UI
                if (undo.IsEmpty)
                {
                    // When the stack is empty the label is cleared and the button disabled;
                    // otherwise the label shows the event of the next entry that would be undone.
                    undoUI.ResetText();
                    undoUI.SetButtonActive(false);
                }
                else
                {
                    undoUI.SetText(undo.Peek().Event);
                    undoUI.SetButtonActive(true);
                }
            });
        }

        private void SetArrowAction()
        {
            // Captures the slot's position when a drag starts, so the Move pushed when the drag
            // finishes restores the pre-drag spot.
            nullObjectCursor
                .OnStartArrowDragAsObservable()
                .Subscribe(worldPosition => lastNullObjectLocalPosition = nullObjectCursor.GetLocalPosition(nullObjectButton.HighlightIndex));

            nullObjectCursor
                .OnChangePositionAsObservable()
                .Subscribe(worldPosition =>
                {
                    // HighlightのCallが重い
                    Vector3 localPosition = nullObjectCursor.GetLocalPosition(nullObjectButton.HighlightIndex);
                    Vector3 eulerAngles = nullObjectCursor.GetEulerAngles(nullObjectButton.HighlightIndex);
                    // Re-places the highlighted marker from its own current transform, then copies
                    // the result into the position field and the working copy.
                    nullObjectCursor.PlaceNullObject(nullObjectButton.HighlightIndex, nullTypeButton.CurrentType, localPosition, eulerAngles);

                    // model
                    nullObjectControllUI.SetLocalPosition(localPosition);

                    Vector3 saveLocalPosition = nullObjectCursor.GetLocalPosition(nullObjectButton.HighlightIndex);
                    Vector3 savedEulerAngles = nullObjectCursor.GetEulerAngles(nullObjectButton.HighlightIndex);

                    SaveToTemporary(nullObjectButton.HighlightIndex, saveLocalPosition, savedEulerAngles);
                    FitNullObjectText();
                });

            // One Move per completed drag, however many change events the drag produced.
            nullObjectCursor
                .OnFinishArrowDragAsObservable()
                .Subscribe(_ => SingletonClass<NullObjectEventListener>.Instance.Set(NullObjectEvent.Move));
        }

        private void SetNullTypeButtonAction()
        {
            nullTypeButton
                .OnClickButtonAsObservable()
                .Subscribe(_ =>
                {
                    // Runs after Next has advanced the type, so this shows the new type's markers.
                    // The old type's selection, camera focus and undo history are dropped because
                    // their indices refer to that type's data.
                    ReloadNullObjects();
                    nullObjectButton.ResetHighlight(nullObjectCursor.Exists());
                    FitNullObjectText();
                    nullObjectButton.SetCameraResetButtonActive(false);
                    nullObjectButton.SetRemoveButtonActive(false);
                    nullObjectControllUI.OnDeselectNullObject();

                    // Only a camera focused on a marker is reset; other camera states are left as
                    // they are.
                    if (cameraManager.State == CameraState.AtNullObject)
                        cameraManager.ResetCamera(null);

                    // undo
                    undo.Clear();
                    undoUI.ResetText();
                    undoUI.SetButtonActive(false);
                });
        }

        private void SetCameraResetButtonAction()
        {
            nullObjectButton
                .OnClickCameraResetButtonAsObservable()
                .Subscribe(_ =>
                {
                    nullObjectButton.SetCameraResetButtonActive(false);
                    cameraManager.ResetCamera(() => FitNullObjectText());
                });
        }

        private void SetNullObjectRemoveButtonAction()
        {
            nullObjectButton
                .OnClickNullObjectRemoveButtonAsObservable()
                .Subscribe(_ =>
                {
                    // Raised before the marker is destroyed, while HighlightIndex still names the
                    // removed slot.
                    SingletonClass<NullObjectEventListener>.Instance.Set(NullObjectEvent.Delete);
                    // Clears only the existence flag; the stored position and angles stay in the
                    // arrays, but ReloadNullObjects skips the slot.
                    RemoveFromTemporary(nullObjectButton.HighlightIndex);
                    nullObjectCursor.DestroyNullObject(nullObjectButton.HighlightIndex);
                    nullObjectButton.ResetHighlight(nullObjectCursor.Exists());
                    FitNullObjectText();
                    nullObjectButton.SetRemoveButtonActive(false);
                    nullObjectControllUI.OnDeselectNullObject();
                });
        }

        private void SetModelRotationSliderAction()
        {
            horizontalRotationSlider.OnSliderValueChangedAsObservable().Subscribe(value =>
            {
                // eulerAngles returns a copy, so the vector is read, one axis is replaced and the
                // whole vector is assigned back. A horizontal value of 90 sets Y to 90 and keeps
                // the current X.
                var eulerAngles = SingletonMonoBehaviour<SharedData>.Instance.ShipInstantiateTransform.eulerAngles;
                eulerAngles.y = value;
                SingletonMonoBehaviour<SharedData>.Instance.ShipInstantiateTransform.eulerAngles = eulerAngles;
            });

            verticalRotationSlider.OnSliderValueChangedAsObservable().Subscribe(value =>
            {
                var eulerAngles = SingletonMonoBehaviour<SharedData>.Instance.ShipInstantiateTransform.eulerAngles;
                eulerAngles.x = value;
                SingletonMonoBehaviour<SharedData>.Instance.ShipInstantiateTransform.eulerAngles = eulerAngles;
            });

            // Subscribed after the two rotation handlers above, so labels are rebuilt once the
            // ship's new rotation has been applied by either slider.
            Observable
                .Merge(
                    horizontalRotationSlider.OnSliderValueChangedAsObservable().Select(value => Unit.Default),
                    verticalRotationSlider.OnSliderValueChangedAsObservable().Select(value => Unit.Default)
                    )
                .Subscribe(_ => FitNullObjectText());
        }

        private void SetCameraZoomSliderAction()
        {
            cameraZoomSlider.OnSliderValueChangedAsObservable().Subscribe(value =>
            {
                Vector3 pivotPos;
                // NullObjectをクリックしている時はNullObjectの位置をズームの中心にしたい為
                if (nullObjectButton.IsHighlight)
                {
                    pivotPos = nullObjectCursor.GetWorldPosition(nullObjectButton.HighlightIndex);
                }
                else
                {
                    pivotPos = SingletonMonoBehaviour<SharedData>.Instance.ShipInstantiateTransform.position;
                }
                // Zooms around the highlighted marker's world position when one is selected,
                // otherwise around the ship's root position.
                cameraManager.SetCameraZoom(value, pivotPos);
                FitNullObjectText();
            });
        }

        private void SetSaveButtonAction()
        {
            view.SaveButton.OnClickAsObservable().Subscribe(_ =>
            {
                // Save copies the working data before the markers are destroyed; the cancel path
                // skips it, leaving SharedData unchanged.
                Save();
                nullObjectCursor.DestroyNullObjects();
                BackToHome();
            });
        }

        private void SetCencelButtonAction()
        {
            view.CancelButton.OnClickAsObservable().Subscribe(_ =>
            {
                nullObjectCursor.DestroyNullObjects();
                BackToHome();
            });
        }

        private void SetNullObjectButtonClickAction()
        {
            nullObjectButton
                .OnClickButtonAsObservable()
                .Subscribe(clickInfo =>
                {
                    FocusNullObject(clickInfo.ButtonIndex, clickInfo.IsSameClick);
                });
        }

        /// <summary>
        /// Selects a slot. If the slot is empty, a marker is created at the default position with
        /// zero rotation, recorded in the working copy and announced with a Create event. A second
        /// click on the already-selected button focuses the camera for camera types or previews the
        /// effect for effect types, while a first click only selects. The control panel is then
        /// filled from the marker, and its position becomes the undo baseline.
        /// </summary>
        private void FocusNullObject(int nullIndex, bool isSameClick)
        {
            if (!nullObjectCursor.Exists(nullIndex))
            {
                var worldPos = NullObjectCursorCorePresenter.DefaultNullObjectPosition;
                nullObjectCursor.PlaceNullObject(nullIndex, nullTypeButton.CurrentType, worldPos, Vector3.zero);
                var localPos = nullObjectCursor.GetLocalPosition(nullIndex);
                var eulerAngles = nullObjectCursor.GetEulerAngles(nullIndex);
                SaveToTemporary(nullIndex, localPos, eulerAngles);
                SingletonClass<NullObjectEventListener>.Instance.Set(NullObjectEvent.Create);
            }

            nullObjectButton.SetRemoveButtonActive(true);
            bool[] existsArray = nullObjectCursor.Exists();
            nullObjectButton.SetHighlight(nullIndex, existsArray);

            switch (nullTypeButton.CurrentType)
            {
                case Marine.NullObjectType.CAM:
                case Marine.NullObjectType.CCAM:
                    if (isSameClick)
                    {
                        cameraManager.FocusCamera(nullObjectCursor.GetWorldPosition(nullIndex));
                        nullObjectButton.SetCameraResetButtonActive(true);
                    }
                    else
                        nullObjectButton.SetCameraResetButtonActive(false);
                    break;
                case Marine.NullObjectType.CDE:
                case Marine.NullObjectType.BDE:
                case Marine.NullObjectType.RDE:
                case Marine.NullObjectType.AP:
                    // エフェクトをプレビューする
                    if (isSameClick)
                        SingletonMonoBehaviour<PreviewEffectManager>.Instance.CreateEffect(nullTypeButton.CurrentType, nullObjectCursor.GetWorldPosition(nullIndex));
                    FitNullObjectText();
                    break;
                default:
                    Debug.LogError("Unknown NullObjectType: " + nullTypeButton.CurrentType);
                    break;
            }

            RebuildHeader(State.Edit);

            Vector3 angles = nullObjectCursor.GetEulerAngles(nullObjectButton.HighlightIndex);
            nullObjectControllUI.SetSliderRotation(angles);
            nullObjectControllUI.SetLocalPosition(nullObjectCursor.GetLocalPosition(nullIndex));
            nullObjectControllUI.OnSelectNullObject();
            nullObjectCursor.FocusNullObject(nullIndex);
            // Set last, so a later Move undo returns the marker to where it stood when selected.
            lastNullObjectLocalPosition = nullObjectCursor.GetLocalPosition(nullIndex);
        }

        private void ChangeView(ViewType viewType)
        {
            cameraZoomSlider.Reset();
            // The zoom slider is reset before the view changes, and the labels are rebuilt in the
            // callback handed to ChangeView.
            cameraManager.ChangeView(viewType, () => FitNullObjectText());
        }

        /// <summary>
        /// Casts straight down from the marker, with colliders switched on only for this cast and
        /// off again whether or not it hits. On a hit the marker moves to the hit point with
        /// unchanged angles and is saved; on a miss nothing changes.
        /// </summary>
        private void DropNullObject(int nullIndex)
        {
            // ヌルオブジェクトを落すときだけコライダーを標準で出す
            SingletonMonoBehaviour<ShipModelViewerManager>.Instance.SetColliderActive(true);

            RaycastHit hitInfo;
            var currentPos = nullObjectCursor.GetWorldPosition(nullIndex);
            var eulerAngles = nullObjectCursor.GetEulerAngles(nullIndex);
            Ray ray = new Ray(currentPos, new Vector3(0f, -RaycastMaxDistance, 0f));
            bool isHit = Physics.Raycast(ray, out hitInfo);
            if (isHit)
            {
                nullObjectCursor.PlaceNullObject(nullIndex, nullTypeButton.CurrentType, hitInfo.point, eulerAngles);
                SaveToTemporary(nullIndex, nullObjectCursor.GetLocalPosition(nullIndex), nullObjectCursor.GetEulerAngles(nullIndex));
            }

            SingletonMonoBehaviour<ShipModelViewerManager>.Instance.SetColliderActive(false);
        }

        private void FitNullObjectText()
        {
            // Does nothing while the label toggle is off, so label positions are refreshed only
            // while labels are shown.
            if (!nullObjectControllUI.IsShowText)
                return;

            nullObjectText.Rebuild(nullObjectCursor.Exists(), nullObjectCursor.GetWorldPositions());
        }

        private void RebuildHeader(State state)
        {
            switch (state)
            {
                case State.Entry:
                    view.HeaderText.text = HeaderTextSelect;
                    break;
                case State.Edit:
                    view.HeaderText.text = HeaderTextEdit;
                    break;
                default:
                    Debug.LogError("Unknown State:" + state);
                    break;
            }
        }

        /// <summary>
        /// 最終位置と角度の一時保存
        /// </summary>
        private void SaveToTemporary(int nullObjectIndex, Vector3 localPosition, Vector3 eulerAngles)
        {
            // Precondition: NullDataArray holds an entry for the current type, and the index fits
            // its arrays, since FirstOrDefault yields null when no entry matches. The write also
            // marks the slot as existing, which is how a marker created in FocusNullObject becomes
            // part of the saved data.
            var data = model.TemporaryData.NullDataArray.FirstOrDefault(d => d.Type == nullTypeButton.CurrentType);
            data.IsExist[nullObjectIndex] = true;
            data.LocalPositionArray[nullObjectIndex] = localPosition;
            data.EulerAnglesArray[nullObjectIndex] = eulerAngles;
        }

        /// <summary>
        /// 一時保存の位置と角度の削除
        /// </summary>
        private void RemoveFromTemporary(int nullObjectIndex)
        {
            var data = model.TemporaryData.NullDataArray.FirstOrDefault(d => d.Type == nullTypeButton.CurrentType);
            data.IsExist[nullObjectIndex] = false;
        }

        /// <summary>
        /// Copies entry by entry by position, so the working array must keep the order and length
        /// of SharedData's array, from which it was built in Start. Each slot receives a Clone
        /// rather than the working entry itself.
        /// </summary>
        private void Save()
        {
            for (int i = 0; i < model.TemporaryData.NullDataArray.Length; i++)
            {
                SingletonMonoBehaviour<SharedData>.Instance.BattleShipModel.NullObjectInfo.NullDataArray[i] = model.TemporaryData.NullDataArray[i].Clone();
            }
        }

        /// <summary>
        /// Destroys all current markers, then re-places only the slots flagged IsExist for the
        /// current type, from 0 to MaxNullCount - 1.
        /// </summary>
        private void ReloadNullObjects()
        {
            nullObjectCursor.DestroyNullObjects();
            var data = model.TemporaryData.NullDataArray.FirstOrDefault(d => d.Type == nullTypeButton.CurrentType);
            for (int i = 0; i < NullObjectData.MaxNullCount; i++)
            {
                if (data.IsExist[i])
                {
                    nullObjectCursor.PlaceNullObject(i, nullTypeButton.CurrentType, data.LocalPositionArray[i], data.EulerAnglesArray[i]);
                }
            }
        }

        /// <summary>
        /// Reads the existence flag for the current type from the working copy, not from the placed
        /// markers.
        /// </summary>
        private bool HasNull(int nullIndex)
        {
            var data = model.TemporaryData.NullDataArray.FirstOrDefault(d => d.Type == nullTypeButton.CurrentType);
            return data.IsExist[nullIndex];
        }

        private Vector3 GetNullPosition(int nullIndex)
        {
            var data = model.TemporaryData.NullDataArray.FirstOrDefault(d => d.Type == nullTypeButton.CurrentType);
            return data.LocalPositionArray[nullIndex];
        }

        private void BackToHome()
        {
            SingletonMonoBehaviour<ShipModelViewerManager>.Instance.ResetUI();
            // The viewer UI is reset before the end of editing is signalled.
            SingletonMonoBehaviour<ShipModelViewerManager>.Instance.OnFinishEdit();
        }
    }
}
