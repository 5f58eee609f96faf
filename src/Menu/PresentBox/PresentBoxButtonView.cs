/*
 * Draws one present row for either a pending present or a received one. Both paths set the icon,
 * the name with its quantity and the description. The last text shows the claim deadline for a
 * present and the receive date for a history entry.
 */
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;

namespace Marine.Menu.PresentBox
{
	public class PresentBoxButtonView : MonoBehaviour
	{
		[SerializeField] private PresentIcon icon;				// アイテムのアイコン
		[SerializeField] private Text itemName;					// アイテム名
		[SerializeField] private Text itemDetail;				// アイテムの詳細
		[SerializeField] private Text limitTime;					// 受け取り期限テキスト
		[SerializeField] private Button button;					// ボタン

		public Button Button
		{
			get
			{
				return this.button;
			}
		}

		public void OnInit(PresentModel model)
		{
			// アイテムアイコンを取得する
			icon.Init(model, false);

			// アイテム名を取得する
			itemName.text = model.Name;
			// A quantity above one is appended to the name, so Quantity 3 gives Name×3, while a
			// single item shows the bare name.
			if(1 < model.Quantity)
			{
				// 個数を表示する
				this.itemName.text += "×" + model.Quantity;
			}

			this.itemDetail.text = model.PresentDescription;
			
			// プレゼントの受け取り期限がないなら
			if(model.IsLimitTimeNone == true)
			{
				// プレゼントの受け取る余裕がある
				this.limitTime.text = TextManager.Get(VELBEVEX.Text.PresentBox.TimeLimitNone);
			}
			else
			{
				// A GetLimitTime of zero means no deadline. Any other value is turned into
				// remaining-time text and placed after the TimeLimit label.
				this.limitTime.text = TextManager.Get(VELBEVEX.Text.PresentBox.TimeLimit) + GetTimeText(model.GetLimitTime);
			}
		}

		public void OnInit(PresentHistoryModel model)
		{
			// アイテムアイコンを取得する
			icon.Init(model, false);

			// アイテム名を取得する
			itemName.text = model.Name;
			if(1 < model.Quantity)
			{
				// 個数を表示する
				this.itemName.text += "×" + model.Quantity;
			}

			this.itemDetail.text = model.PresentDescription;

			// 受け取った日のテキストを作る
			var time = model.ReceivedTime;
			var unixTime = TimeManager.GetUnixDateTime(time);
			string str = unixTime.ToString("yyyy/MM/dd");

			// 時間を表示する
			this.limitTime.text = str;
		}

		/// <summary>
		/// プレゼントを受け取る余裕のある時間を文字列で取得する
		/// </summary>
		private string GetTimeText(long limit)
		{
			// Asks TimeManager for the span until limit, formatted from days down to minutes with
			// the {0}{1} pattern.
			return SingletonClass<TimeManager>.Instance.GetTimeToTargetTimeString(limit,  TimeStringType.Days, TimeStringType.Minutes, "{0}{1}");
		}
	}
}
