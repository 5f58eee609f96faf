/*
 * Renders the over-limit screen: a fixed set of material slots, the cost board, the next
 * capability and exp texts, the exp gauge and a row of over-limit count images. CreateMaterialList
 * must run before SetData. SetData fills the slots in selection order from the model's dictionary
 * and reads the values that CalcOverlimitParam computed.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Enhance
{
    public class EnhanceOverLimitView : EnhanceViewBase
    {
        private const int MaterialMax = 10;

        [SerializeField]
        private GameObject materialListObject = null;
        [SerializeField]
        private MaterialBoardMini currency = null;
        [SerializeField]
        private Button materialSelectButton = null;
        [SerializeField]
        private Text capability = null;
        [SerializeField]
        private Text nextExp = null;
        [SerializeField]
        private Slider expGauge = null;
        [SerializeField]
        private GameObject[] overlimitCountImages = null;

        public GameObject MaterialListObject { get { return materialListObject; } }

        public Button MaterialSelectButton { get { return materialSelectButton; } }

        public EnhanceOverLimitMaterial[] MaterialList { get { return materialList; } }

        private EnhanceOverLimitMaterial[] materialList;

        /// <summary>
        /// Always builds MaterialMax slots. A null onSelect makes them non-interactive instead of
        /// subscribing.
        /// </summary>
        public void CreateMaterialList(EnhanceOverLimitMaterial prefab, Action onSelect)
        {
            materialList = new EnhanceOverLimitMaterial[MaterialMax];
            for (int i = 0; i < materialList.Length; i++)
            {
                materialList[i] = Instantiate(prefab, materialListObject.transform, false);

                if (onSelect != null)
                {
                    materialList[i].SelectButton.OnClickAsObservableWithTime().Subscribe(_ => onSelect());
                }
                else
                {
                    materialList[i].SelectButton.interactable = false;
                }
            }
        }

        public void SetData(List<long> materials, EnhanceOverLimitModelBase model)
        {
            UpdateCurrency(model);

            for (int i = 0; i < materialList.Length; i++)
            {
                var item = materialList[i];
                // Selections beyond MaterialMax are not shown. Each id must be a key in
                // model.MaterialList.
                if (i < materials.Count)
                {
                    long id = materials[i];
                    item.SetData(model.MaterialList[id]);
                }
                else
                {
                    item.SetDataNone();
                }
            }

            // The plus value gets the highlight color code only when it is above zero.
            capability.text = string.Format(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Enhance.OverlimitCapability),
                model.NextCapability, model.PlusCapability, model.PlusCapability > 0 ? MenuConfig.HighColorCode : MenuConfig.DefaultColorCode);

            nextExp.text = string.Format(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Enhance.OverlimitExpNext),
                model.NextExp);
            expGauge.value = model.NextExpRate;

            SetOverlimitCount(model);
        }

        private void SetOverlimitCount(EnhanceOverLimitModelBase model)
        {
            for (int i = 0; i < overlimitCountImages.Length; i++)
            {
                GameObject overlimitCountImage = overlimitCountImages[i];

                Image image = overlimitCountImage.GetComponent<Image>();
                // Killing the tweens first and resetting alpha to 1 keeps an image from staying
                // partly faded once it leaves the blinking range.
                image.DOKill();
                image.color = new Color(image.color.r, image.color.g, image.color.b, 1f);
                // Example with OverLimit 13 and NextOverlimit 15: images 0 to 12 are hidden, 13
                // and 14 blink, and later ones stay solid.
                if (i < model.OverLimit)
                {
                    overlimitCountImage.SetActive(false);
                }
                else if (i < model.NextOverlimit)
                {
                    overlimitCountImage.SetActive(true);

                    // Each call restarts the infinite tweens; earlier ones are killed through the image target.
                    var sequence = DOTween.Sequence();
                    sequence.SetTarget(image);
                    sequence.Append(image.DOFade(0, 1.0f));
                    sequence.Append(image.DOFade(1, 1.0f));
                    // Each loop fades out and back in over two seconds and repeats until killed.
                    sequence.SetLoops(-1);
                    sequence.Play();
                }
                else
                {
                    overlimitCountImage.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Shows the cost of the current selection, not the money held.
        /// </summary>
        public void UpdateCurrency(EnhanceOverLimitModelBase model)
        {
            currency.Setup(ItemManager.CreateImportantItem(ImportantItem.CurrencyMoney,
                model.NextCurrency));
        }
    }
}
