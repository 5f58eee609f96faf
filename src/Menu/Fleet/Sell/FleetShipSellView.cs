namespace Marine.Menu.Fleet.Sell
{
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// 艦艇管理売却のView
	/// </summary>
	public class FleetShipSellView : MonoBehaviour
	{
		/// <summary>
		/// 売却OKボタン
		/// </summary>
		[SerializeField]
		private CommonButton okButton;
		/// <summary>
		/// スクロールビュー
		/// </summary>
		[SerializeField]
		private ScrollRect scroll;
		/// <summary>
		/// 艦艇アイコン小のベース
		/// </summary>
		[SerializeField]
		private RectTransform iconSmallBase;
		/// <summary>
		/// 所持数
		/// </summary>
		[SerializeField]
		private Text ownedNum;
		/// <summary>
		/// 最大所持数
		/// </summary>
		[SerializeField]
		private Text allOwnedNum;
		/// <summary>
		/// 通貨数
		/// </summary>
		[SerializeField]
		private Text currency;
		/// <summary>
		/// 交換ポイント数
		/// </summary>
		[SerializeField]
		private Text exchangePoint;
		/// <summary>
		/// アイテムなし通知
		/// </summary>
		[SerializeField]
		private NoValidItem noValidItem;
		/// <summary>
		/// 通貨数
		/// </summary>
		private int currencyNo = 0;
		/// <summary>
		/// 交換ポイント数
		/// </summary>
		private int exchangePtNo = 0;

		/// <summary>
		/// 売却OKボタン取得用プロパティ
		/// </summary>
		/// <value>売却OKボタン</value>
		public CommonButton OkButton
		{
			get { return this.okButton; }
		}

		/// <summary>
		/// スクロールビュー取得用プロパティ
		/// </summary>
		/// <value>スクロールビュー</value>
		public ScrollRect Scroll
		{
			get { return this.scroll; }
		}

		/// <summary>
		/// 艦艇アイコン小のベース取得用プロパティ
		/// </summary>
		/// <value>艦艇アイコン小のベース</value>
		public RectTransform IconSmallBase
		{
			get { return this.iconSmallBase; }
		}

		/// <summary>
		/// アイテムなし通知取得用プロパティ
		/// </summary>
		/// <value>アイテムなし通知</value>
		public NoValidItem NoValidItem
		{
			get { return this.noValidItem; }
		}

		/// <summary>
		/// 艦艇数の設定
		/// </summary> 
		/// <param name="current">現在の艦艇数</param>
		/// <param name="max">艦艇の最大数</param>
		public void SetItemNumber(int current, int max)
		{
			this.ownedNum.text = string.Format("{0}", current);
			this.allOwnedNum.text = string.Format("{0}", max);
		}

		/// <summary>
		/// 獲得予定通貨数をViewにセット
		/// </summary>
		/// <param name="no">今回の売却で獲得できるCurrencyの数</param>
		public void SetCurrency(int no)
		{
			// The value is cached so GetCurrentcy returns what was last shown.
			this.currencyNo = no;
			this.currency.text = string.Format("{0}", no);
		}

		/// <summary>
		/// 予定獲得数を取得する
		/// </summary>
		public int GetCurrentcy()
		{
			return this.currencyNo;
		}

		/// <summary>
		/// 獲得予定交換ポイント数をViewにセット
		/// </summary>
		/// <param name="no">今回の売却で獲得できる交換ポイントの数</param>
		public void SetExchangePoint(int no)
		{
			// The value is cached so GetExchangePoint returns what was last shown.
			this.exchangePtNo = no;
			this.exchangePoint.text = string.Format("{0}", no);
		}

		/// <summary>
		/// 予定獲得交換ポイント数を取得する
		/// </summary>
		public int GetExchangePoint()
		{
			return this.exchangePtNo;
		}
	}
}
