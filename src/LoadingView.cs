/*
 * Renders the loading screen: two icon slots for ship pages, a fill gauge and a done/total count.
 * A page change fills the incoming slot with the new page and the outgoing slot with the current
 * one, then slides them with DOTween, one off each side, and reports completion when the outgoing
 * slide ends.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Marine
{
    public class LoadingView : MonoBehaviour 
	{
		#region 内部クラス

		/// <summary>
		/// The UI parts of one icon slot: the transform that slides, the ship image, the name image
		/// and the description text.
		/// </summary>
		[Serializable]
		public struct Data
		{
			public Transform transform;
			public Image image;
			public Image name;
			public Text text;
		}

		#endregion

		public Text Description
		{
			get { return description; }
		}

		public Button ToLeftButton
		{
			get { return toLeftButton; }
		}

		public Button ToRightButton
		{
			get { return toRightButton; }
		}

		public Button NextButton
		{
			get { return nextButton; }
		}

		#region SerializeField

		[SerializeField]
		private LoadingView.Data currentIcon;
		[SerializeField]
		private LoadingView.Data nextIcon;
		[SerializeField]
		private Button toLeftButton;
		[SerializeField]
		private Button toRightButton;
		[SerializeField]
		private Button nextButton;
		[SerializeField]
		private Text description;
		[SerializeField]
		private Text downloadCountText;
		[SerializeField]
		private Image gauge;
		[SerializeField]
		private float scrollSpeed = 0.3f;

		#endregion

		public void Init(LoadingPageData data)
		{
			SetPageData(currentIcon, data);
			SetLoadingGauge (0f);
		}

		/// <summary>
		/// ページ情報を設定
		/// </summary>
		/// <param name="nextData"></param>
		/// <param name="currentData"></param>
		/// <param name="bRight"></param>
		public void SetPageData(LoadingPageData nextData, LoadingPageData currentData, bool bRight, System.Action onCompleted)
		{
			SetPageData(nextIcon, nextData);
			SetPageData(currentIcon, currentData);

			// 画面の範囲外に出たかを判断するための数値
			var judgeValue = bRight ? 1334 : -1334;

			// ページをスクロール
			currentIcon.transform.localPosition = new Vector2(0, 0);
			// The outgoing slot moves from the centre to ±1334, the same reference width the swipe
			// uses; bRight true sends it toward +1334 while the incoming slot starts at −1334.
			currentIcon.transform.DOLocalMoveX(judgeValue, scrollSpeed).OnComplete (()=>{
				onCompleted();
			});

			// 次に出る画像を出す
			nextIcon.transform.localPosition = new Vector2(-judgeValue, 0);
			nextIcon.transform.DOLocalMoveX(0, scrollSpeed);
		}

		/// <summary>
		/// Data is a struct, but its fields refer to scene objects, so setting them through the
		/// copy changes the slot on screen.
		/// </summary>
		public void SetPageData(Data ui, LoadingPageData data)
		{
			ui.image.sprite = data.ShipIcon;
			ui.name.sprite = data.NameImage;
			ui.text.text = data.Description;
		}

		/// <summary>
		/// ロードのゲージを設定
		/// </summary>
		/// <param name="value"></param>
		public void SetLoadingGauge( float value )
		{
			gauge.fillAmount = value;
		}

		/// <summary>
		/// ダウンロードの個数指定
		/// </summary>
		/// <param name="currentCount">現在のダウンロード数</param>
		/// <param name="maxCount">現在のダウンロードの最大数</param>
		public void UpdateDownloadCount( int currentCount, int maxCount )
		{
			downloadCountText.text = string.Format ("{0}/{1}", currentCount, maxCount );
		}
	}
}
