/*
 * Presents a position as three text fields and works in both directions. SetPosition writes a
 * vector into the fields, and edits to any field are parsed back into a Vector3 and emitted
 * through OnChangeValueAsObservable. Edits are emitted only while SetFieldActive(true) is in
 * effect. Copy stores the three field texts in a PositionUIModel and enables paste; paste writes
 * them back, which fires the field change handlers. Initialize must run first, to grey out the
 * panel and paste button and to wire the subscriptions.
 */
using UniRx;
using UnityEngine;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
    /// <summary>座標データ入力フィールド管理クラス</summary>
    public class PositionUIPresenter : MonoBehaviour
    {

        [SerializeField] private PositionUIView view;

        /// <summary>
        /// Gate checked by ObserveFieldValue. While this is false, field edits are not emitted.
        /// </summary>
        private bool isActive = false;


        private PositionUIModel model = new PositionUIModel();

        private Subject<Vector3> onChangeValueAsObservable = new Subject<Vector3>();

        public void Initialize()
        {
            //　初期化
            SetFieldActive(false);
            // Paste starts disabled because the clipboard model holds no texts until the first
            // copy.
            SetPasteActive(false);
            // 入力値観測
            view.FieldX.OnValueChangedAsObservable()
                .Subscribe(_ => ObserveFieldValue());
            view.FieldY.OnValueChangedAsObservable()
                .Subscribe(_ => ObserveFieldValue());
            view.FieldZ.OnValueChangedAsObservable()
                .Subscribe(_ => ObserveFieldValue());

            //　データコピーボタンのObserver
            view.CopyButton.OnClickAsObservable()
            .Subscribe(_ => CopyPosition());

            //　データペーストボタンのObserver
            view.PasteButton.OnClickAsObservable()
            .Subscribe(_ => PastePosition());

        }

        /// <summary>データ入力フィールドの操作を可能にする</summary>
        public void SetFieldActive(bool active)
        {
            isActive = active;
            view.GrayoutImage.enabled = !active;
        }

        /// <summary>データをUIに反映する</summary>
        public void SetPosition(Vector3 localPosition)
        {
            float x = localPosition.x;
            float y = localPosition.y;
            float z = localPosition.z;

            // 誤差まで反映するとキリがないので1e-5fを切ったら切り捨てる
            if (!view.FieldX.isFocused && Mathf.Abs(x) < 1e-5f) x = 0;
            if (!view.FieldY.isFocused && Mathf.Abs(y) < 1e-5f) y = 0;
            if (!view.FieldZ.isFocused && Mathf.Abs(z) < 1e-5f) z = 0;

            if (!view.FieldX.isFocused)
            {
                view.FieldX.text = x.ToString();
            }

            if (!view.FieldY.isFocused)
            {
                view.FieldY.text = y.ToString();
            }

            if (!view.FieldZ.isFocused)
            {
                view.FieldZ.text = z.ToString();
            }
        }

        /// <summary>
        /// While the fields are active, each write fires ObserveFieldValue. It parses a dash as 0
        /// and writes "0" back to any unfocused field.
        /// </summary>
        public void ResetPosition()
        {
            view.FieldX.text = "-";
            view.FieldY.text = "-";
            view.FieldZ.text = "-";
        }


        public bool IsFocusInputField()
        {
            // True if any of the three fields has keyboard focus. The non-short-circuit OR reads
            // all three.
            return view.FieldX.isFocused | view.FieldY.isFocused | view.FieldZ.isFocused;
        }

        public System.IObservable<Vector3> OnChangeValueAsObservable()
        {
            return onChangeValueAsObservable;
        }

        /// <summary>値をモデルにコピーする</summary>
        public void CopyPosition()
        {
            model.ClipBoardX = view.FieldX.text;
            model.ClipBoardY = view.FieldY.text;
            model.ClipBoardZ = view.FieldZ.text;

            // Paste is enabled only after a copy, so the paste button never writes the model's
            // initial null strings.
            SetPasteActive(true);
        }

        /// <summary>モデルの値を反映する</summary>
        public void PastePosition()
        {
            // Each assignment fires that field's change handler, so a paste is emitted through the
            // change stream when the fields are active.
            view.FieldX.text = model.ClipBoardX;
            view.FieldY.text = model.ClipBoardY;
            view.FieldZ.text = model.ClipBoardZ;
        }

        /// <summary>フィールドの入力値を監視する</summary>
        private void ObserveFieldValue()
        {
            if (!isActive)
            {
                return;
            }

            // 空文字からの復帰時0が入るようにする
            bool xParseable = float.TryParse(view.FieldX.text, out var x);
            if (!xParseable) x = 0;
            bool yParseable = float.TryParse(view.FieldY.text, out var y);
            if (!yParseable) y = 0;
            bool zParseable = float.TryParse(view.FieldZ.text, out var z);
            if (!zParseable) z = 0;

            onChangeValueAsObservable.OnNext(new Vector3(x, y, z));

            // Unfocused fields are rewritten in normalized form, so "" becomes "0" and "1.50"
            // becomes "1.5". The focused field keeps its raw text so typing is not disturbed.
            if (!view.FieldX.isFocused)
            {
                view.FieldX.text = x.ToString();
            }

            if (!view.FieldY.isFocused)
            {
                view.FieldY.text = y.ToString();
            }

            if (!view.FieldZ.isFocused)
            {
                view.FieldZ.text = z.ToString();
            }
        }

        /// <summary>
        /// The overlay and the button's interactable flag are always kept in opposite states.
        /// </summary>
        private void SetPasteActive(bool active)
        {
            view.PasteButtonGrayoutImage.enabled = !active;
            // ペーストボタンの操作可否を切り替える
            view.PasteButton.interactable = active;
        }
    }
}
