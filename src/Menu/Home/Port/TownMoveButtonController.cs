/*
 * Represents one town in the header strip. Setup stores the town id, picks the home-port sprite or
 * the country's flag, shows the revival percentage and forwards clicks. A badge is refreshed
 * immediately and then once a second for as long as this object exists. The badge reflects the
 * completion state in the time keeper's entry for this town.
 */
using System;
using System.Linq;
using DG.Tweening;
using Marine;
using Marine.Menu.Home.Port;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Home.Port
{
    public class TownMoveButtonController : MonoBehaviour
    {
        [SerializeField] Image buttonImage;
        [SerializeField] Button button;
        [SerializeField] Sprite homeportSprite;
        [SerializeField] Text percentText;
        [SerializeField] OutlineUV selectedFrame;
        [SerializeField] GameObject badge;

        /// <summary>
        /// The id is -1 until Setup, so no town entry matches before then.
        /// </summary>
        private int townId = -1;

        public void Setup(int townId, int percent, Action onClicked)
        {
            this.townId = townId;

            if (townId == HomePortModel.TownId)
            {
                buttonImage.sprite = homeportSprite;
            }
            else
            {
                buttonImage.sprite = GameManager.Instance.BasicAssets
                    .GetCountryResource(townId).FilterFlag;
            }
            // Example: a percent of 45 displays as "45%".
            percentText.text = string.Format("{0}%", percent);

            button.OnClickAsObservable().Subscribe(x => onClicked());

            UpdateBadge();

            Observable
                .Interval(TimeSpan.FromSeconds(1))
                .Subscribe(_ =>
                {
                    UpdateBadge();
                }).AddTo(this);
        }

        public void SetSelected(bool isSelected)
        {
            selectedFrame.enabled = isSelected;
        }

        public void UpdateRevivalRate(int percent)
        {
            percentText.text = string.Format("{0}%", percent);
        }

        public void UpdateBadge()
        {
            if (SingletonClass<GameModel>.Instance.CompleteTimeKeeper != null)
            {
                var t = SingletonClass<GameModel>.Instance.CompleteTimeKeeper.TownList
                    .FirstOrDefault(x => x.TownId == townId);

                // When the time keeper has no entry for this town, the badge keeps its current
                // state.
                if (t != null) badge.SetActive(t.IsCompleted);
            }
            else
            {
                badge.SetActive(false);
            }
        }
    }
}
