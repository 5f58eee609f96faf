/*
 * Builds and animates the header strip of town-move buttons. Setup destroys any previous buttons,
 * creates the home-port button first and then one button for each other released town. It records
 * each button's RectTransform in display order, indexes each button by town id, and applies the
 * remembered open or closed state without animation. The slide button toggles between Show and
 * Hide, which tween the holder width and the button x positions while the Animator runs at double
 * speed. The static isShown flag keeps the open state across Setup calls and instances.
 * UpdateHeaderInfo later refreshes the text and rates through the dictionary without rebuilding.
 */
using System;
using System.Linq;
using VELBEVEX.Sound;
using Marine;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Unity.Linq;
using System.Collections.Generic;
using DG.Tweening;
using VELBEVEX.Text;

namespace Marine.Menu.Home.Port
{
    public class TownHeaderController : MonoBehaviour
    {
        [SerializeField]
        RectTransform townMoveButtonHolderTr;

        [SerializeField] TownMoveButtonController buttonPrefab;
        [SerializeField] Text totalRestorationLvText;
        [SerializeField] Button slideButton;
        [SerializeField] Sprite openButtonSprite;
        [SerializeField] Sprite closeButtonSprite;
        [SerializeField] private SoundData gearSe;

        /// <summary>
        /// This is the holder's base width, and also the x position of the first button when shown.
        /// </summary>
        int townMoveButtonHolderWidth = 120;
        /// <summary>
        /// This is the x step between buttons when shown; the holder width in Show uses 130 per
        /// button instead.
        /// </summary>
        int townButtonWidth = 140;
        int townMoveButtonHolderHeight = 76;

        List<RectTransform> townMoveButtonTrList = new List<RectTransform>();
        private Dictionary<int, TownMoveButtonController> townMoveButtonDict = new Dictionary<int, TownMoveButtonController>();
        private Animator animator;

        /// <summary>
        /// The flag is static, so the open or closed choice carries over to the next Setup and to
        /// other instances.
        /// </summary>
        static bool isShown = true;

        /// <summary>
        /// The previous subscription is disposed before each new one, so repeated Setup calls on a
        /// town switch do not stack click handlers.
        /// </summary>
        private IDisposable slideButtonDisposable;

        public void Setup(
            int totalRestorationLv,
            List<ReleasedTownInfo> releasedTownList,
            int currentTownId,
            System.Action<int> onClicked)
        {
            animator = GetComponent<Animator>();

            // Both collections are cleared before rebuilding, so Show, Hide and UpdateHeaderInfo
            // see only the new buttons.
            townMoveButtonTrList.Clear();
            townMoveButtonDict.Clear();

            slideButton.GetComponent<Image>().sprite = openButtonSprite;
            townMoveButtonHolderTr.gameObject.Children().Destroy();

            totalRestorationLvText.text = string.Format(
                TextManager.Get(VELBEVEX.Text.Town.TotalLevel),
                totalRestorationLv
            );

            // The home port is looked up explicitly so that its button is always first, whatever
            // the list order.
            var homeport = releasedTownList.FirstOrDefault(x => x.TownId == HomePortModel.TownId);

            var homePortButton = Instantiate(
                    buttonPrefab,
                    townMoveButtonHolderTr,
                    false
                );
            homePortButton.Setup(homeport.TownId, homeport.RevivalRate, () => { onClicked(homeport.TownId); });
            homePortButton.SetSelected(currentTownId == homeport.TownId);

            var buttonTr = homePortButton.GetComponent<RectTransform>();
            townMoveButtonTrList.Add(buttonTr);
            // Each town id must appear once in releasedTownList, because Dictionary.Add throws on
            // a repeated key.
            townMoveButtonDict.Add(HomePortModel.TownId, homePortButton);


            foreach (var releasedTown in releasedTownList.Where(x => x.TownId != HomePortModel.TownId))
            {
                var button = Instantiate(
                    buttonPrefab,
                    townMoveButtonHolderTr,
                    false
                );
                button.Setup(releasedTown.TownId, releasedTown.RevivalRate, () => { onClicked(releasedTown.TownId); });
                button.SetSelected(currentTownId == releasedTown.TownId);

                buttonTr = button.GetComponent<RectTransform>();
                townMoveButtonTrList.Add(buttonTr);
                townMoveButtonDict.Add(releasedTown.TownId, button);
            }

            // Passing true applies the state instantly, with no tween or sequence.
            if (isShown)
            {
                Show(true);
            }
            else
            {
                Hide(true);
            }

            if (slideButtonDisposable != null)
            {
                slideButtonDisposable.Dispose();
                slideButtonDisposable = null;
            }

            // Each click flips between Hide and Show based on isShown, then plays the gear sound.
            slideButtonDisposable = slideButton
              .OnClickAsObservableWithFrame(30)
              .Subscribe(_ =>
            {
                if (isShown)
                {
                    Hide();
                }
                else
                {
                    Show();
                }

                SoundManager.Instance.PlaySe(gearSe);
            });
        }

        void Show(bool bInit = false)
        {
            // Example: with 3 buttons the width is 120 + 3 * 130 = 510.
            var width = townMoveButtonHolderWidth + townMoveButtonTrList.Count * 130;

            // isShown is set before any animation, so a click during the tween already sees the
            // new state.
            isShown = true;

            if (bInit == false)
            {
                // The sequence speeds the Animator to 2, resizes the holder over 0.25s, and swaps
                // the sprite. It then waits 0.5s and restores speed 1, about 0.75s in all.
                var seq = DOTween.Sequence();
                seq.AppendCallback(() => { animator.speed = 2; });
                seq.Append(
                    townMoveButtonHolderTr.DOSizeDelta(
                        new Vector2(width, townMoveButtonHolderHeight),
                        0.25f
                    )
                );

                for (var i = 0; i < townMoveButtonTrList.Count; i++)
                {
                    var buttonTr = townMoveButtonTrList[i];
                    // The button tweens are started on their own, not appended to the sequence, so
                    // they run alongside the holder resize. Example x positions: 120, 260, 400 for
                    // indices 0, 1, 2.
                    buttonTr.DOLocalMoveX(
                        townMoveButtonHolderWidth + i * townButtonWidth,
                        0.25f
                    );
                }
                seq.AppendCallback(() => { slideButton.GetComponent<Image>().sprite = closeButtonSprite; });
                seq.AppendInterval(0.5f);
                seq.AppendCallback(() => { animator.speed = 1; });
                seq.Play();
            }
            else
            {
                townMoveButtonHolderTr.sizeDelta = new Vector2(width, townMoveButtonHolderHeight);
                for (var i = 0; i < townMoveButtonTrList.Count; i++)
                {
                    var buttonTr = townMoveButtonTrList[i];
                    // Only x changes; y and z keep each button's current values.
                    buttonTr.localPosition = new Vector3(
                        townMoveButtonHolderWidth + i * townButtonWidth,
                        buttonTr.localPosition.y,
                        buttonTr.localPosition.z
                    );
                }
                slideButton.GetComponent<Image>().sprite = closeButtonSprite;
            }
        }

        void Hide(bool bInit = false)
        {
            isShown = false;

            if (bInit == false)
            {
                var seq = DOTween.Sequence();
                seq.AppendCallback(() => { animator.speed = 2; });
                seq.Append(
                    townMoveButtonHolderTr.DOSizeDelta(
                        new Vector2(0, townMoveButtonHolderHeight),
                        0.25f
                    )
                );

                for (var i = 0; i < townMoveButtonTrList.Count; i++)
                {
                    var buttonTr = townMoveButtonTrList[i];
                    // When hidden, every button slides to x = -100 and the holder width goes to 0.
                    buttonTr.DOLocalMoveX(-100, 0.25f);
                }
                seq.AppendCallback(() => { slideButton.GetComponent<Image>().sprite = openButtonSprite; });
                seq.AppendInterval(0.5f);
                seq.AppendCallback(() => { animator.speed = 1; });
                seq.Play();
            }
            else
            {
                townMoveButtonHolderTr.sizeDelta = new Vector2(0, townMoveButtonHolderHeight);
                for (var i = 0; i < townMoveButtonTrList.Count; i++)
                {
                    var buttonTr = townMoveButtonTrList[i];
                    buttonTr.localPosition = new Vector3(
                        -100,
                        buttonTr.localPosition.y,
                        buttonTr.localPosition.z
                    );
                }
                slideButton.GetComponent<Image>().sprite = openButtonSprite;
            }
        }

        /// <summary>
        /// Only towns that already have a button are updated; a newly released town gets no button
        /// until the next Setup.
        /// </summary>
        public void UpdateHeaderInfo(int totalRestorationLv, List<ReleasedTownInfo> releasedTownList)
        {
            totalRestorationLvText.text = string.Format(
                TextManager.Get(VELBEVEX.Text.Town.TotalLevel),
                totalRestorationLv
            );

            foreach (var data in releasedTownList)
            {
                if(townMoveButtonDict.ContainsKey(data.TownId))
                {
                    var button = townMoveButtonDict[data.TownId];
                    button.UpdateRevivalRate(data.RevivalRate);
                }
            }
        }
    }
}
