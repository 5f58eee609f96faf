/*
 * Fills the single-ship result popup with the ship's name, rarity, stats and large icon.
 */
using VELBEVEX.Text;
using Marine.Menu.Popup;
using UniRx;
using UnityEngine;

namespace Marine.Menu.Gacha
{
    public class GachaResultPopupPresenter : PopupPresenterBase
    {
        [SerializeField] GachaResultPopupView view;

        public void Init(ShipModel model, System.Action onClose)
        {
            // The icon canvas uses the popup camera and sorts two above the popup's own canvas, so
            // the icon draws over it.
            view.IconCanvas.worldCamera = PopupWindowManager.PopupCamera;
            view.IconCanvas.sortingOrder = Canvas.sortingOrder + 2;

            view.CloseButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                onClose();
            });

            // Texts needs at least six entries: name, cost, category, capability and two fixed
            // skill labels.
            view.Texts[0].text = model.Name;
            view.SetRarity(model.Rarity);
            view.Texts[1].text = model.Cost.ToString();
            view.Texts[2].text = model.CategoryName;
            view.Texts[3].text = model.Capability.ToString();
            view.Texts[4].text = "スキル名（仮）";
            view.Texts[5].text = "スキル名（仮）";

            // The icon loads asynchronously and is set when the sprite arrives.
            model.LoadIconLarge(this.gameObject, (Sprite sp) =>
            {
                view.Icon.sprite = sp;
            });
        }
    }
}
