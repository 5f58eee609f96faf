/*
 * Holds the edit screen's serialized UI references and exposes them read-only. The presenter
 * subscribes to the save, cancel and instruction buttons and writes the header, ship name and
 * texture name texts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
    /// <summary>
    /// NullPointEditView
    /// </summary>
    public class NullPointEditView : MonoBehaviour
    {
        [SerializeField, Header("セーブボタン")] Button saveButton = default;
        [SerializeField, Header("キャンセルボタン")] Button cancelButton = default;
        [SerializeField, Header("ヘッダーテキスト")] Text headerText = default;
        [SerializeField, Header("艦モデル名のテキスト")] Text shipNameText = default;
        [SerializeField, Header("テクスチャ名のテキスト")] Text textureNameText = default;
        [SerializeField, Header("操作説明を開くボタン")] Button instructionOpenButton = default;

        public Button SaveButton { get { return saveButton; } }
        public Button CancelButton { get { return cancelButton; } }
        public Text HeaderText { get { return headerText; } }
        public Text ShipNameText { get { return shipNameText; } }
        public Text TextureNameText { get { return textureNameText; } }
        public Button InstructionOpenButton { get { return instructionOpenButton; } }
    }
}
