/*
 * Renders one news entry: it looks up the display style for the entry's type in a serialized list,
 * then fills the type label, date, pickup mark and title.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Marine.Menu
{
	public class NewsPanelView : MonoBehaviour
	{
		[SerializeField] private Button panelButton;

		// お知らせタイプ表示
		[SerializeField] private Image typeLabel;
		[SerializeField] private Text typeName;

		// 日付
		[SerializeField] private Text date;

		// 重要かの確認
		[SerializeField] private Image pickupFlg;

		// タイトル
		[SerializeField] private Text title;

		// タイプ画像情報のリスト
		[SerializeField] private List<NewsType> types;

		public Button PanelButton
		{
			get
			{
				return this.panelButton;
			}
		}

		public void SetData(NewsModel model)
		{
			// The first types entry whose id equals model.Type supplies the label sprite and the
			// type name.
			var type = types.Find(x => x.id == model.Type);

			// When the matched entry has no sprite, the label keeps the sprite it already had.
			if (type.sprite != null)
			{
				this.typeLabel.sprite = type.sprite;
			}

			this.typeName.text = type.name;

			// A negative time leaves the date blank, while zero and above are shown as yyyy/MM/dd.
			if (0 <= model.Time)
			{
				var dateTime = TimeManager.GetUnixDateTime(model.Time);
				this.date.text = dateTime.ToString("yyyy/MM/dd");
			}
			else
			{
				this.date.text = String.Empty;
			}
			
			this.pickupFlg.gameObject.SetActive(model.IsPickup);
			this.title.text = model.Title;
		}
	}
}
