/*
 * Drives a banner carousel. Indices wrap around the model list to fill the previous, current, next
 * and two-ahead slots. Tinting dims every slot except the highlighted one. Dot indicators mark the
 * current position. The buttons are exposed so another component can subscribe to them, and
 * SetSwipe forwards pointer-downs on three of them to a single callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Unity.Linq;
using UniRx;
using UniRx.Triggers;

namespace Marine.Menu
{
    public class NewsBannerView : MonoBehaviour
    {
        [SerializeField] private Button currentBannerButton;
        [SerializeField] private Button nextBannerButton;
        [SerializeField] private Button prevBannerButton;
        [SerializeField] private Button twoAheadBannerButton;
        [SerializeField] private Button swipeArea;
        [SerializeField] private Button backButton;
        [SerializeField] private Button forwardButton;
        [SerializeField] private Transform locationDotParent;
        [SerializeField] private GameObject dotPrefab;
        private List<Image> locationDotsSelect = new List<Image>();

        public Button BackButton => backButton;
        public Button ForwardButton => forwardButton;
        public Button CurrentBannerButton => currentBannerButton;
        public Button PreviousBannerButton => prevBannerButton;
        public Button NextBannerButton => nextBannerButton;
        public Button SwipeArea => swipeArea;

        public void SetImage(List<BannerModel> models, int currentIndex)
        {
            // The list must not be empty. An index is wrapped once by adding Count: with 5 models
            // and index -1, current is 4, prev 3, next 0 and two-ahead 1. With a single model, all
            // four slots show the same sprite.
            currentIndex = (currentIndex + models.Count) % models.Count;
            var prevIndex = ((currentIndex - 1) + models.Count) % models.Count;
            var nextIndex = ((currentIndex + 1) + models.Count) % models.Count;
            var twoAheadIndex = ((currentIndex + 2) + models.Count) % models.Count;
            prevBannerButton.image.sprite = models[prevIndex].Icon;
            currentBannerButton.image.sprite = models[currentIndex].Icon;
            nextBannerButton.image.sprite = models[nextIndex].Icon;
            twoAheadBannerButton.image.sprite = models[twoAheadIndex].Icon;
        }

        /// <summary>
        /// With one model, prev and next keep their old sprites, so the banner is not repeated. The
        /// two-ahead slot is never touched here.
        /// </summary>
        public void SetUniqueImage(List<BannerModel> models, int currentIndex)
        {
            currentIndex = (currentIndex + models.Count) % models.Count;
            var prevIndex = ((currentIndex - 1) + models.Count) % models.Count;
            var nextIndex = ((currentIndex + 1) + models.Count) % models.Count;
            currentBannerButton.image.sprite = models[currentIndex].Icon;
            if (models.Count > 1)
            {
                prevBannerButton.image.sprite = models[prevIndex].Icon;
                nextBannerButton.image.sprite = models[nextIndex].Icon;
            }
        }

        /// <summary>
        /// Each call adds more subscriptions, so calling this twice runs the callback twice per
        /// press.
        /// </summary>
        public void SetSwipe(Action callback)
        {
            currentBannerButton.OnPointerDownAsObservable().Subscribe(_ => callback());
            nextBannerButton.OnPointerDownAsObservable().Subscribe(_ => callback());
            prevBannerButton.OnPointerDownAsObservable().Subscribe(_ => callback());
        }

        /// <summary>
        /// Adds maxNum dots to the existing list without clearing it. The selection marker is the
        /// first Image among the dot's descendants, not counting the root, and only the one at
        /// initPos is shown.
        /// </summary>
        public void SetDots(int initPos, int maxNum)
        {
            if (maxNum < 1 || locationDotParent == null)
            {
                return;
            }

            for (var i = 0; i < maxNum; i++)
            {
                var dot = Instantiate(dotPrefab, locationDotParent);
                var dotImage = dot.Children().OfComponent<Image>().First();
                dotImage.enabled = i == initPos;
                locationDotsSelect.Add(dotImage);
            }
        }

        /// <summary>
        /// An onPos outside the list hides every dot.
        /// </summary>
        public void RefreshDots(int onPos)
        {
            if (locationDotsSelect.Count < 1)
            {
                return;
            }

            for (var i = 0; i < locationDotsSelect.Count; i++)
            {
                locationDotsSelect[i].enabled = i == onPos;
            }
        }

        /// <summary>
        /// A 0.75 grey dims the other slots, while the next banner gets plain white so it stands
        /// out.
        /// </summary>
        public void NextBannerNoShadow()
        {
            prevBannerButton.image.color = new Color(0.75f, 0.75f, 0.75f);
            currentBannerButton.image.color = new Color(0.75f, 0.75f, 0.75f);
            nextBannerButton.image.color = new Color(1f, 1f, 1f);
            twoAheadBannerButton.image.color = new Color(0.75f, 0.75f, 0.75f);
        }

        public void CurrentBannerNoShadow()
        {
            prevBannerButton.image.color = new Color(0.75f, 0.75f, 0.75f);
            currentBannerButton.image.color = new Color(1f, 1f, 1f);
            nextBannerButton.image.color = new Color(0.75f, 0.75f, 0.75f);
            twoAheadBannerButton.image.color = new Color(0.75f, 0.75f, 0.75f);
        }
    }
}
