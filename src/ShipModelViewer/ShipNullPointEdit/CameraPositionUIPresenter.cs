/*
 * Keeps the four camera view toggles mutually exclusive and reports the chosen view. A click on
 * any toggle goes through SelectToggle, which turns every toggle off, turns the chosen one on,
 * stores the type in the model and publishes it on a Subject. Initialize selects QuarterView right
 * away, and the Subject keeps no past values, so only code that subscribed before Initialize
 * receives that first value.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
    /// <summary>
    /// カメラ位置を動かす場合のUIのプレゼンター
    /// </summary>
    public class CameraPositionUIPresenter : MonoBehaviour
    {
        /// <summary>
        /// ビュー
        /// </summary>
        [SerializeField]
        private CameraPositionUIView view = default;

        /// <summary>
        /// モデル
        /// </summary>
        private CameraPositionUIModel model = new CameraPositionUIModel();

        /// <summary>
        /// ビュータイプが変更された時に流すサブジェクト
        /// </summary>
        private Subject<ViewType> onChangeViewSubject = new Subject<ViewType>();

        /// <summary>
        /// Current selection from the model; before Initialize it is the enum's default value.
        /// </summary>
        public ViewType ViewType
        {
            get
            {
                return model.ViewType;
            }
        }

        /// <summary>
        /// ビュータイプが変更された時に流すサブジェクトを返すメソッド
        /// </summary>
        /// <returns>Observable</returns>
        public System.IObservable<ViewType> OnChangeViewAsObservable()
        {
            return onChangeViewSubject;
        }

        /// <summary>
        /// 初期化メソッド
        /// </summary>
        public void Initialize()
        {
            // Emits QuarterView immediately; subscribers added after this call miss it.
            SelectToggle(ViewType.QuarterView);
            // Pointer clicks are used, so clicking a toggle that is already on selects and emits
            // that view again.
            view.SideViewToggle.OnPointerClickAsObservable().Subscribe(_ =>
            {
                SelectToggle(ViewType.SideView);
            });
            view.TopViewToggle.OnPointerClickAsObservable().Subscribe(_ =>
            {
                SelectToggle(ViewType.TopView);
            });
            view.QuarterViewToggle.OnPointerClickAsObservable().Subscribe(_ =>
            {
                SelectToggle(ViewType.QuarterView);
            });
            view.FrontViewToggle.OnPointerClickAsObservable().Subscribe(_ =>
            {
                SelectToggle(ViewType.FrontView);
            });
        }

        /// <summary>
        /// トグルを選択する
        /// </summary>
        /// <param name="type">タイプ</param>
        private void SelectToggle(ViewType type)
        {
            // All four are cleared before one is set, so exactly one stays on for a known type.
            view.QuarterViewToggle.isOn = false;
            view.SideViewToggle.isOn = false;
            view.TopViewToggle.isOn = false;
            view.FrontViewToggle.isOn = false;
            switch (type)
            {
                case ViewType.QuarterView:
                    view.QuarterViewToggle.isOn = true;
                    break;
                case ViewType.SideView:
                    view.SideViewToggle.isOn = true;
                    break;
                case ViewType.TopView:
                    view.TopViewToggle.isOn = true;
                    break;
                case ViewType.FrontView:
                    view.FrontViewToggle.isOn = true;
                    break;
                default:
                    // An unknown type leaves every toggle off, yet it is still stored and emitted
                    // below.
                    Debug.LogError("Unknown ViewType");
                    break;
            }
            model.ViewType = type;
            // Emitted after the model updates, so subscribers reading ViewType see the new value.
            onChangeViewSubject.OnNext(type);
        }
    }
}
