/*
 * A selectable tab for one country that shows a flag and a name. It reports presses as a stream of
 * its country id, marks selection by hiding a disable panel, and stores an optional callback that
 * its owner triggers through OnRelease.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
    /// <summary>
    /// 国タブ
    /// </summary>
    public class CountryTab : MonoBehaviour
    {
        public int CountryId { get; private set; }

        [SerializeField]
        Button button;
        [SerializeField]
        Image flagImage;
        [SerializeField]
        Image disablePanel;
        [SerializeField]
        Text nameText;
        [SerializeField]
        RectTransform badgeImageTr;

        /// <summary>
        /// Optional callback stored by SetData and run on each OnRelease call. When it is null,
        /// OnRelease does nothing.
        /// </summary>
        Action ReleaseEvent;

        /// <summary>
        /// 選択状態を設定
        /// </summary>
        public bool IsEnabled
        {
            get { return !disablePanel.gameObject.activeSelf; }
            set { disablePanel.gameObject.SetActive(!value); }
        }

        public IObservable<int> OnActiveAsObservable
        {
            // Each press is mapped to the CountryId held at the moment of the press, so a later
            // SetData changes the id that subscribers receive.
            get { return button.OnPressAsObservable().Select(_ => CountryId); }
        }

        public void SetData(int countryId, Action releaseEvent = null)
        {
            this.CountryId = countryId;
            this.ReleaseEvent = releaseEvent;

            var resource = GameManager.Instance.BasicAssets.GetCountryResource(countryId);
            flagImage.sprite = resource.TabFlag;
            nameText.text = resource.Name;

            HideBadge();
        }

        /// <summary>
        /// Variant without country assets: instead of being given a sprite, the flag image is made
        /// fully transparent.
        /// </summary>
        public void SetData(int id, string name, Action releaseEvent = null)
        {
            this.CountryId = id;
            this.ReleaseEvent = releaseEvent;

            flagImage.color = new Color(0, 0, 0, 0);
            nameText.text = name;

            HideBadge();
        }

        /// <summary>
        /// 通知アイコンを表示状態に
        /// </summary>
        public void ShowBadge()
        {
            badgeImageTr.gameObject.SetActive(true);
        }

        /// <summary>
        /// 通知アイコンを非表示に
        /// </summary>
        public void HideBadge()
        {
            badgeImageTr.gameObject.SetActive(false);
        }

        public void OnRelease()
        {
            if (ReleaseEvent != null)
            {
                ReleaseEvent();
            }
        }
    }
}
