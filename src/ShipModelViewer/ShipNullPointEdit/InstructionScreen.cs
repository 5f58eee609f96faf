using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
    /// <summary>
    /// 説明画面: the operating instructions of the null point editor, hidden until the view's
    /// instruction button opens it, and hidden again by its close button.
    /// </summary>
    public class InstructionScreen : MonoBehaviour
    {
        [SerializeField, Header("閉じるボタン")] Button closeButton = default;

        public void Initialize()
        {
            closeButton.OnClickAsObservable().Subscribe(_ => Close()).AddTo(gameObject);
            Close();
        }

        public void Open()
        {
            gameObject.SetActive(true);
        }

        private void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
