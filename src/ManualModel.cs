/*
 * Describes one manual: its type, and for each page an image file name built as
 * ImageId_ImageHash.png plus the hash alone. Load fetches every page texture into Images, through
 * the cache loader for the battle result type and straight from the resource server otherwise. It
 * calls back once the shared TextureLoader stops loading. LoadCompleted then reports the manual as
 * viewed to the server, except for tutorial and battle result manuals, which call back at once.
 */
using System;
using System.Linq;
using UnityEngine;
using UniRx;
using VELBEVEX;
using VELBEVEX.Network;
using static VELBEVEX.Network.Common;
using ManualResponseBody = VELBEVEX.Network.Home.ResponseBody.BasicData.ManualData;

namespace Marine
{
	public class ManualModel
	{
		/// <summary>
		/// Filled with the resource server address and a page file name, e.g. the address followed
		/// by image/banner/12_ab.png.
		/// </summary>
		private const string PathFormat = "{0}image/banner/{1}";

		/// <summary>　マニュアルのタイプ </summary>
		public ManualType Id { get; private set; }
		/// <summary>　マニュアル内の画像の名前 </summary>
		public string[] ImageUrls { get; private set; }
		/// <summary>　マニュアル内の画像のハッシュによるキャッシュ判定用 </summary>
		public string[] ImageHashs{ get; private set; }
		/// <summary>　マニュアル内で使われる画像データ </summary>
		public Texture2D[] Images{ get; private set; }
		/// <summary>　ページ数 </summary>
		public int PageCount{ get{ return ImageUrls.Length; } }

		/// <summary>
		/// ManualDataレスポンスに合わせたコンストラクタ
		/// </summary>
		/// <param name="data"></param>
		public ManualModel(ManualResponseBody data) : this((ManualType)data.Id, data.ImageUrlList)
		{
		}

		public ManualModel(ManualType id, VELBEVEX.Network.Common.ManualData[] datas)
		{
			Id = id;
			// 与えられた画像名から【ImageId】_【ImageHash】.png を組み立てる
			if (datas != null && 0 < datas.Length) {
				ImageUrls = new string[datas.Length];
				ImageHashs = new string[datas.Length];
				for (int i = 0; i < datas.Length; ++i) {
					var data = datas [i];
					ImageUrls [i] = string.Format ("{0}_{1}.png", data.ImageId, data.ImageHash);
					ImageHashs [i] = data.ImageHash;
				}
			} else {
				// Null or empty input gives zero-length arrays, so PageCount is 0 and the load
				// loops add nothing.
				ImageUrls = new string[0];
				ImageHashs = new string[0];
			}
		}

		/// <summary>
		/// マニュアルデータを読み込む
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="onComplete"></param>
		public void Load( UnityEngine.GameObject obj, System.Action onComplete )
		{
			if (Id == ManualType.BattleResut) {
				LoadOnCache (obj, onComplete);
			} else {
				LoadOnServer (obj, onComplete);
			}
		}

		private void LoadOnServer( UnityEngine.GameObject obj, System.Action onComplete )
		{
			Images = new Texture2D [ImageUrls.Length];
			for(int i = 0; i < ImageUrls.Length; ++i)
			{
				// Copied so each callback writes its own slot; the order in which textures arrive
				// does not matter.
				var idx = i;
				var path = string.Format (PathFormat, GameManager.ResourceServerAddress, ImageUrls[i]);
				TextureLoader.LoadTexture (path, tex => {
					Images[idx] = tex;
				});
			}

			// Completion is read from the loader's shared IsLoading flag, polled every frame, not
			// from the callbacks; the first frame it is false ends the stream and calls
			// onComplete.
			Observable.EveryUpdate()
				.TakeWhile(x => TextureLoader.IsLoading).Subscribe(_=>{},()=>{
					onComplete();
				});
		}

		/// <summary>
		/// キャッシュからの読み込み
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="onComplete"></param>
		public void LoadOnCache( UnityEngine.GameObject obj, System.Action onComplete )
		{
			Images = new Texture2D [ImageUrls.Length];
			for(int i = 0; i < ImageUrls.Length; ++i)
			{
				var idx = i;
				var path = string.Format (PathFormat, GameManager.ResourceServerAddress, ImageUrls[i]);
				TextureLoader.LoadTextureOnCache (path, ImageUrls[i],  ImageHashs[i], tex => {
					Images[idx] = tex;
				});
			}

			Observable.EveryUpdate()
				.TakeWhile(x => TextureLoader.IsLoading).Subscribe(_=>{},()=>{
					onComplete();
				});
		}

		/// <summary>
		/// マニュアルを閲覧した処理
		/// </summary>
		/// <returns></returns>
		public void LoadCompleted(Action onCompleted)
		{
			// チュートリアル、戦闘結果画面は通信無し
			switch (this.Id)
			{
				case ManualType.Tutorial:
				case ManualType.BattleResut:
				{
					onCompleted();
				}
				break;
				default:
				{
					// 閲覧通信送信
					var request = new PlayerManualCompleted(Id.GetHashCode());
					// The request carries the enum value's hash code as the manual id. On failure,
					// onCompleted is handed to the network error popup rather than called here.
					request.OnRequestAsObservable()
						.Subscribe (_ => {
							// 通信正常時に遷移する。
							onCompleted ();
						}, ex =>
						{
							// 通信失敗時に再度リトライを行わせる。
							PopupWindowManager.NetworkError(ex.Message, onCompleted);
						});
				}
				break;
			}
		}
	}
}
