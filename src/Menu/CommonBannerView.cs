/*
 * Shows a carousel's banners and page dots: a page index, wrapped around the model list, picks the
 * sprites for the first one or two banner images, and a row of instantiated dots marks the page,
 * with only the dot at the current position enabled. Start checks that both banner image slots are
 * set, since filling them indexes 0 and 1.
 */
using VELBEVEX.Text;
using Marine;
using Marine.Menu;
using System.Collections.Generic;
using System.Linq;
using Unity.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu {
	public class CommonBannerView : MonoBehaviour {
		[SerializeField] protected List<Image> bannerList;
		[SerializeField] protected Button bannerButton;

		[SerializeField] protected Button backButton;
		[SerializeField] protected Button forwardButton;
		[SerializeField] protected Transform locationDotParent;
		[SerializeField] private GameObject dotPrefab;
		private List<Image> locationDotsSelect = new List<Image>();

		public Button BackButton => backButton;
		public Button ForwardButton => forwardButton;
		public Button BannerButton => bannerButton;

		public virtual void SetImage(List<BannerModel> models, int currentIndex) {
			// Adding Count lets index -1 wrap: with 3 models, -1 becomes 2 and the next image
			// shows model 0. An empty list throws on the modulo.
			currentIndex = (currentIndex + models.Count) % models.Count;
			int nextIndex = (currentIndex + 1 + models.Count) % models.Count;

			bannerList[0].sprite = models[currentIndex].Icon;
			bannerList[1].sprite = models[nextIndex].Icon;
		}

		public virtual void SetUniqueImage(List<BannerModel> models, int currentIndex)
		{
			currentIndex = (currentIndex + models.Count) % models.Count;

			bannerList[0].sprite = models[currentIndex].Icon;
		}

		public void SetDots(int initPos, int maxNum) {
			if (maxNum < 1 || locationDotParent == null) {
				return;
			}

			for(int i = 0 ; i < maxNum ; i ++) {
				var obj = GameObject.Instantiate(dotPrefab, locationDotParent);
				// The marker is the first Image among each dot's direct children.
				Image image = obj.Children().OfComponent<Image>().First();
				image.enabled = (i == initPos);

				locationDotsSelect.Add(image);
			}
		}

		/// <summary>
		/// A position outside the list switches every dot off.
		/// </summary>
		public void RefreshDots(int onPos) {
			if(locationDotsSelect.Count < 1) {
				return;
			}
			for (int i = 0 ; i < locationDotsSelect.Count ; i ++) {
				locationDotsSelect[i].enabled = (i == onPos);
			}
		}

		private void Start()
		{
			CheckBannerObject();
		}

		protected virtual void CheckBannerObject() {
			if(bannerList == null)
			{
				Debug.LogError("bannerListが設定されていません");
				return;
			}
			if(bannerList.Count < 2)
			{
				Debug.LogError("bannerListの要素数が足りません");
				return;
			}
			if(bannerList[0] == null)
			{
				Debug.Log("bannerList[0]が設定されていません");
				return;
			}
			if(bannerList[1] == null)
			{
				Debug.Log("bannerList[1]が設定されていません");
				return;
			}
		}
	}
}
