using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace Marine.Menu
{
    /// <summary>
    /// Banner carousel of the news popup: the back and forward buttons and a timer move through
    /// the banners, and tapping the banner in front runs its transition.
    /// </summary>
    public class NewsBannerPresenter : MonoBehaviour
    {
        [SerializeField] private NewsBannerView view;
        // 自動で次のバナーへ送るまでの秒数
        [SerializeField] private float slideInterval = 5.0f;

        private List<BannerModel> models;
        private int currentIndex = 0;
        private IDisposable autoSlide;

        /// <summary>
        /// With no banner the carousel hides itself and calls onEmpty, so the caller can give the
        /// space to something else.
        /// </summary>
        public void Init(List<BannerModel> models, Action onEmpty)
        {
            this.models = models;
            if (models == null || models.Count == 0)
            {
                gameObject.SetActive(false);
                if (onEmpty != null)
                {
                    onEmpty();
                }
                return;
            }

            currentIndex = 0;
            // Sprites arrive one by one from the banner server; each arrival redraws.
            foreach (var model in models)
            {
                model.LoadSprite(_ => Refresh());
            }
            view.SetDots(currentIndex, models.Count);
            Refresh();

            bool isSingle = models.Count == 1;
            view.BackButton.gameObject.SetActive(!isSingle);
            view.ForwardButton.gameObject.SetActive(!isSingle);
            view.BackButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ => Move(-1)).AddTo(this);
            view.ForwardButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ => Move(1)).AddTo(this);

            // The timer stops while the banner's transition is open and starts again when it
            // closes.
            view.CurrentBannerButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                this.models[currentIndex].ExecuteBanner(StopAutoSlide, StartAutoSlide);
            }).AddTo(this);

            if (!isSingle)
            {
                // A touch on a banner restarts the wait, so a banner being looked at does not
                // slide away.
                view.SetSwipe(StartAutoSlide);
                StartAutoSlide();
            }
        }

        private void Move(int step)
        {
            currentIndex = (currentIndex + step + models.Count) % models.Count;
            Refresh();
        }

        private void Refresh()
        {
            if (models.Count > 1)
            {
                view.SetImage(models, currentIndex);
            }
            else
            {
                view.SetUniqueImage(models, currentIndex);
            }
            view.RefreshDots(currentIndex);
            view.CurrentBannerNoShadow();
        }

        private void StartAutoSlide()
        {
            StopAutoSlide();
            if (models.Count < 2)
            {
                return;
            }
            autoSlide = Observable.Interval(TimeSpan.FromSeconds(slideInterval))
                .Subscribe(_ => Move(1))
                .AddTo(this);
        }

        private void StopAutoSlide()
        {
            if (autoSlide != null)
            {
                autoSlide.Dispose();
                autoSlide = null;
            }
        }
    }
}
