/*
 * Undo control for null-object editing. A click on the undo button and Ctrl+Z both raise the same
 * stream, returned by OnUndoAsObservable, so listeners handle one event whatever the input.
 * Initialize must be called before either input is heard, because it creates the subscriptions.
 * SetButtonActive gates both inputs, since the shortcut also checks the button's interactable
 * flag. SetText and ResetText label the button with the kind of edit.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
    /// <summary>ヌルオブジェクトアンドゥUI表示用スクリプト</summary>
    public class NullObjectUndoUI : MonoBehaviour
    {      
        [SerializeField, Header("Undo実行ボタン")]
        private Button undoButton = default;

        [SerializeField, Header("Undoテキスト")]
        private Text undoText = default;

        [SerializeField, Header("ボタンのグレーアウトイメージ")]
        private Image buttonGrayoutImage = default;

        /// <summary>
        /// Shared sink for both undo inputs. It emits Unit with no payload, so subscribers must
        /// keep track of what to undo themselves.
        /// </summary>
        private Subject<Unit> onUndoSubject = new Subject<Unit>();

        /// <summary>
        /// Calling this more than once adds duplicate subscriptions, and one undo press would then
        /// be emitted several times.
        /// </summary>
        public void Initialize()
        {
            //　レスポンス
            undoButton
                .OnClickAsObservable()
                .Subscribe(_ => onUndoSubject.OnNext(Unit.Default));


            // Ctr+Z
            this.UpdateAsObservable()
                .Subscribe(_ =>
                {
                    bool isCtrKeyDown = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
                    // The interactable check keeps the shortcut off whenever
                    // SetButtonActive(false) has disabled the button. Either Control key works,
                    // and Z must go down on this frame, so holding the key fires only once.
                    if (isCtrKeyDown &&Input.GetKeyDown(KeyCode.Z) && undoButton.interactable)
                    {
                        onUndoSubject.OnNext(Unit.Default);
                    }
                });
        }

        /// <summary>アンドゥボタンの操作を許可する</summary>
        public void SetButtonActive(bool active)
        {
            // The grey-out overlay is shown exactly when the button is disabled.
            buttonGrayoutImage.gameObject.SetActive(!active);
            undoButton.interactable = active;
        }

        /// <summary>アンドゥの実行を取得する</summary>
        public System.IObservable<Unit> OnUndoAsObservable()
        {
            return onUndoSubject;
        }



        /// <summary>アンドゥボタンのテキストにイベントを表示する</summary>
        public void SetText(NullObjectEvent eventType)
        {
            // An enum value not listed here logs an error and leaves the previous label in place.
            switch (eventType)
            {
                case NullObjectEvent.Create:
                    undoText.text = "作成";
                    break;
                case NullObjectEvent.Delete:
                    undoText.text = "削除";
                    break;
                case NullObjectEvent.Move:
                    undoText.text = "移動";
                    break;
                case NullObjectEvent.Rotate:
                    undoText.text = "回転";
                    break;
                default:
                    Debug.LogError("Unknown NullObjectEvent: " + eventType);
                    break;
            }
        }

        /// <summary>アンドゥボタン表記をリセットする</summary>
        public void ResetText()
        {
            // Shows a dash in place of an event label.
            undoText.text = "-";
        }
    }
}
