/*
 * Places and tracks draggable cursors for a ship's null points in index-addressed slots, where an
 * empty slot holds null. PlaceNullObject fills an empty slot by instantiating the cursor prefab,
 * attaching an icon chosen by point type, and forwarding that cursor's drag-start, position-change
 * and drag-finish streams into this presenter's own subjects, so one subscription here observes
 * every cursor. The getters return Vector3.zero for empty slots, and the destroy methods clear
 * slots back to null. Initialize starts an asynchronous airplane load whose result is the icon for
 * AP points; until it arrives, those points get no icon.
 */
using System.Linq;
using Marine.AssetBundle;
using UniRx;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
    public class NullObjectCursorCorePresenter : MonoBehaviour
    {
        [SerializeField] 
        private NullObjectCursorCoreView view;
        
        // ヌルオブジェクトのカーソルのPrefab
        [SerializeField, Header("ヌルオブジェクトのカーソルのPrefab")] 
        private NullObjectCursor nullObjectPrefab;

        /// <summary>
        /// Slots indexed by null-point index; every method indexes it directly, so an index outside
        /// its length throws.
        /// </summary>
        private NullObjectCursorCoreModel model = new NullObjectCursorCoreModel();
        /// <summary>
        /// Stays null until the load started in Initialize emits.
        /// </summary>
        private Transform airplaneModelPrefab;
        
        // ヌルポイントのデフォルトの相対位置
        public static readonly Vector3 DefaultNullObjectPosition = new Vector3(0f, 0f, 0f);

        /// <summary>
        /// Shared outputs: the matching stream of each placed cursor is forwarded into these.
        /// </summary>
        private Subject<Vector3> onChangePositionSubject = new Subject<Vector3>();
        private Subject<Vector3> onFinishArrowDragSubject = new Subject<Vector3>();
        private Subject<Vector3> onStartArrowDragSubject = new Subject<Vector3>();

        public bool IsDrag { get; private set; }

        public void Initialize()
        {
            AirplaneModelLoader.Instance.LoadAirplaneAsObservable(1, AirplaneModelQuality.Ground_High)
                .Subscribe(prefab =>
                {
                    airplaneModelPrefab = prefab.transform;
                });
        }

        public void SetLineAlways(bool always)
        {
            foreach (var n in model.NullObjectArray)
            {
                if (n == null) continue;
                n.SetLineAlways(always);
            }
        }
        
        public void SetSphereScale(Vector3 localScale)
        {
            foreach (var n in model.NullObjectArray)
            {
                if (n == null) continue;
                n.SetSphereScale(localScale);
            }
        }
        
        public System.IObservable<Vector3> OnStartArrowDragAsObservable()
        {
            return onStartArrowDragSubject;
        }

        public System.IObservable<Vector3> OnChangePositionAsObservable()
        {
            return onChangePositionSubject;
        }
        
        public System.IObservable<Vector3> OnFinishArrowDragAsObservable()
        {
            return onFinishArrowDragSubject;
        }

        /// <summary>
        /// An empty slot and a point at the world origin give the same result, so check
        /// Exists(index) when the difference matters.
        /// </summary>
        public Vector3 GetWorldPosition(int index)
        {
            var null_ = model.NullObjectArray[index];
            if (null_ == null) return Vector3.zero;
            return null_.transform.position;
        }

        public Vector3[] GetWorldPositions()
        {
            // One entry per slot in slot order, so entry i lines up with Exists()[i] and with text
            // label i.
            return model.NullObjectArray.Select(n => n == null ? Vector3.zero : n.transform.position).ToArray();
        }
        
        public Vector3 GetLocalPosition(int index)
        {
            var null_ = model.NullObjectArray[index];
            if (null_ == null) return Vector3.zero;
            return null_.transform.localPosition;
        }

        public void SetLocalPosition(int index, Vector3 localPosition)
        {
            var null_ = model.NullObjectArray[index];
            if (null_ != null) null_.transform.localPosition = localPosition;
        }

        public Vector3 GetEulerAngles(int index)
        {
            var null_ = model.NullObjectArray[index];
            if (null_ == null) return Vector3.zero;
            return null_.GetIconEulerAngles();
        }

        /// <summary>
        /// The slot must be occupied, because an empty one is not skipped here.
        /// </summary>
        public void SetEulerAngles(int index, Vector3 eulerAngles)
        {
            var null_ = model.NullObjectArray[index];
            null_.SetIconEulerAngles(eulerAngles);
        }

        public bool[] Exists()
        {
            return model.NullObjectArray.Select(t => t != null).ToArray();
        }
        
        public bool Exists(int index)
        {
            return model.NullObjectArray[index] != null;
        }

        public void DestroyNullObjects()
        {
            // Every slot ends null, empty ones included, so the array keeps its length;
            // Object.Destroy takes effect at the end of the frame, but Exists reports false at
            // once.
            for (int i = 0; i < model.NullObjectArray.Length; i++)
            {
                var null_ = model.NullObjectArray[i];
                if (null_ != null)
                {
                    Object.Destroy(null_.gameObject);
                }
                model.NullObjectArray[i] = null;
            }
        }

        /// <summary>
        /// The slot must be occupied; afterwards it reads as empty.
        /// </summary>
        public void DestroyNullObject(int index)
        {
            Object.Destroy(model.NullObjectArray[index].gameObject);
            model.NullObjectArray[index] = null;
        }
        
        public void ResetArrow()
        {
            foreach (var null_ in model.NullObjectArray)
            {
                if (null_ != null)
                {
                    null_.SetArrowActive(false);
                }
            }
        }
        
        public void FocusNullObject(int index)
        {
            // Hiding every arrow first leaves the focused cursor as the only one showing its
            // arrow; the slot must be occupied.
            ResetArrow();
            model.NullObjectArray[index].SetArrowActive(true);
        }

        public void PlaceNullObject(int index, Marine.NullObjectType nullType, Vector3 localPosition, Vector3 eulerAngles)
        {
            // An occupied slot is only moved and rotated: nullType is ignored, so its icon and
            // forwarded streams stay as first created.
            if (model.NullObjectArray[index] == null)
            {
                var null_ = Object.Instantiate(nullObjectPrefab);

                var iconPrefab = GetIconPrefab(nullType);
                if (iconPrefab != null)
                {
                    // Each cursor gets its own instance of the icon template.
                    null_.SetIcon(Object.Instantiate(iconPrefab));
                }

                // Parenting to the shared ship transform before assigning localPosition makes the
                // position relative to the ship.
                null_.transform.SetParent(SingletonMonoBehaviour<SharedData>.Instance.ShipInstantiateTransform);
                null_.transform.localPosition = localPosition;
                null_.SetIconEulerAngles(eulerAngles);
                null_.Initialize();
                model.NullObjectArray[index] = null_;

                // Forward this cursor's events into the shared subjects.
                null_.OnStartArrowDragAsObservable()
                    .Subscribe(position => { onStartArrowDragSubject.OnNext(position); });

                null_.OnChangePositionAsObservable()
                    .Subscribe(position => { onChangePositionSubject.OnNext(position); });

                null_.OnFinishArrowDragAsObservable()
                    .Subscribe(position => { onFinishArrowDragSubject.OnNext(position); });
            }
            else
            {
                model.NullObjectArray[index].transform.localPosition = localPosition;
                model.NullObjectArray[index].SetIconEulerAngles(eulerAngles);
            }
        }

        /// <summary>
        /// Only AP maps to a template (the loaded airplane); the other listed types give null and
        /// so no icon, and an unrecognized type logs an error and also gives null.
        /// </summary>
        private Transform GetIconPrefab(Marine.NullObjectType nullType)
        {
            Transform prefab = null;
            switch (nullType)
            {
                case Marine.NullObjectType.CDE:
                case Marine.NullObjectType.BDE:
                case Marine.NullObjectType.RDE:
                case Marine.NullObjectType.CAM:
                    prefab = null;
                    break;
                case Marine.NullObjectType.CCAM: 
                    prefab = null;
                    break;
                case Marine.NullObjectType.AP:
                    prefab = airplaneModelPrefab;
                    break;
                default:
                    Debug.LogError("Unknown NullObjectType: " + nullType);
                    break;
            }

            return prefab;
        }
    }
}
