/*
 * Displays the selected sea area on the expedition screen: fleet count, area state label, map
 * image with marker, recommended capability, timer text and repeat-report marks. mapCanvasGroup is
 * read in Start, so HideExpeditionAreaMap and UpdateAreaMap need Start to have run first. The map
 * is shown and hidden by changing the canvas group's alpha, not by disabling the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using VELBEVEX.Text;

namespace Marine.Menu.Home.Port.Expedition
{
	public class ExpeditionView : MonoBehaviour
	{
		[SerializeField]
		private Image expeditionMapImage;

		[SerializeField]
		private Text expeditionAreaNameText;
        public Text ExpeditionAreaNameText
        {
            get { return expeditionAreaNameText; }
        }

		[SerializeField]
		private RectTransform areaPointImageTr;

		[SerializeField]
		private Text fleetCount;

		[SerializeField]
		private Text statelabel;

		[SerializeField]
		private Text timer;
        public Text Timer
        {
            get { return timer; }
        }

		[SerializeField]
		private RectTransform repeatReports;

		[SerializeField]
		private List<Image> repeatReportList;

		[SerializeField]
		private Text recommendCapability;
        public Text RecommendCapability
        {
            get { return recommendCapability; }
        }

		/// <summary>
		/// Taken from the map image in Start; its alpha shows or hides the map while the object
		/// stays active.
		/// </summary>
		private CanvasGroup mapCanvasGroup;

		private void Start ()
		{
			mapCanvasGroup = expeditionMapImage.GetComponent<CanvasGroup>();
		}

		/// <summary>
		/// 編成中の艦隊数とそれ以外の艦隊数を表示
		/// </summary>
		public void SetFleetCount (int currentCount, int maxCount)
		{
			fleetCount.text = string.Format("派遣艦隊数：{0}/{1}", currentCount, maxCount);
		}

		/// <summary>
		/// 海域の状態表示
		/// </summary>
		public void SetExpeditionState (ExpeditionState state)
		{
			// Expediting and Finished both use red, and only Expeditable uses white; any other
			// state leaves the label unchanged.
			switch (state)
			{
				case ExpeditionState.Expeditable:
					statelabel.text = TextManager.Get(VELBEVEX.Text.Town.ExpeditionExpeditable);
					statelabel.color = Color.white;
					break;
				case ExpeditionState.Expediting:
					statelabel.text = TextManager.Get(VELBEVEX.Text.Town.ExpeditionExpediting);
					statelabel.color = Color.red;
					break;
				case ExpeditionState.Finished:
					statelabel.text = TextManager.Get(VELBEVEX.Text.Town.ExpeditionCompleted);
					statelabel.color = Color.red;
					break;
			}
		}
		
		/// <summary>
		/// 海域地図を非表示にする
		/// </summary>
		public void HideExpeditionAreaMap()
		{
			mapCanvasGroup.alpha = 0f;
		}
		
		/// <summary>
		/// 海域地図を表示する
		/// </summary>
		public void UpdateAreaMap(ExpeditionAreaImageData areaMapData, int selectedAreaId)
		{
			// The first entry whose AreaId matches is used; with no match nothing changes, so the
			// previous map, or the hidden state, remains.
			var mapData = areaMapData.ExpeditionAreaMapDataList.FirstOrDefault(x => x.AreaId == selectedAreaId);
			if (mapData != null) 
			{
				expeditionMapImage.sprite = mapData.AreaMapSprite;
				areaPointImageTr.anchoredPosition = mapData.MarkerPosition;
				mapCanvasGroup.alpha = 1f;
			}
		}
		
		/// <summary>
		/// First every mark is dimmed to half alpha, then the first completedCount marks are made
		/// opaque white. For example, with 5 marks and completedCount 2, marks 0 and 1 are white
		/// and marks 2 to 4 are dimmed. completedCount must not exceed the list's count.
		/// </summary>
		public void SetRepeat(bool isRepeat, int completedCount)
		{
			repeatReports.gameObject.SetActive(isRepeat);
			foreach (var image in repeatReportList)
			{
                image.color = new Color(1f, 1f, 1f, 0.5f);
			}

			for (int i = 0; i < completedCount; i++)
			{
				repeatReportList[i].color = Color.white;
			}
		}
	}
}
