namespace Marine.WebView {
	using System;
	using UnityEngine;

	/// <summary>
	/// WebViewのアクセス先Type
	/// </summary>
	[Serializable]
	public enum AccessType {
		/// <summary>
		/// ガチャ
		/// </summary>
		Gacha,

		/// <summary>
		/// お知らせ
		/// </summary>
		News,

		/// <summary>
		/// サポート
		/// </summary>
		SupportMenu,

		/// <summary>
		/// プライバシーポリシー
		/// </summary>
		PolicyPrivacy,

		/// <summary>
		/// 利用規約
		/// </summary>
		PolicyUser,

		/// <summary>
		/// 特定商取引法
		/// </summary>
		PaymentSpecified,

		/// <summary>
		/// PaymentIOS
		/// </summary>
		PaymentIOS,

		/// <summary>
		/// PaymentGoogle
		/// </summary>
		PaymentAndroid,
	}


	/// <summary>
	/// WebViewのURL
	/// </summary>
	public class WebViewModel {
		/// <summary>
		/// コンストラクター
		/// </summary>
		public WebViewModel() {
		}
		/// <summary>
		/// ベースURL
		/// </summary>
		public static string BaseWebViewAddress { set; get; }

		/// <summary>
		///  様々なURL
		/// </summary>
		public static string[] AccessUrls = new string[] { "gacha?id={0}", "news", "support/menu", "policy/privacy", "policy/user", "payment/specified", "payment/ios", "payment/android" };

		/// <summary>
		/// Get
		/// </summary>
		/// <param name="type"></param>
		public static string GetUrl(AccessType type) {
			// The enum's numeric value is used as an index into AccessUrls, so both must keep the
			// same order and length.
			int value = (int)type;
			return string.Format("{0}{1}", BaseWebViewAddress, AccessUrls[value]);
		}

		/// <summary>
		/// ガシャのあくせすurl
		/// </summary>
		public static string GetGachaUrl(int id) {
			// The gacha path holds a {0} placeholder that is filled with the id only after the
			// base address has been added.
			return string.Format(GetUrl(AccessType.Gacha), id);
		}

		/// <summary>
		/// お知らせの確認のurl
		/// </summary>
		public static string GetNewsUrl() {
			return GetUrl(AccessType.News);
		}
	}
}
