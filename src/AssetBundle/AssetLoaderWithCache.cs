using System;
using System.Collections.Generic;
using VELBEVEX.AssetBundle;
using UniRx;
using UnityEngine;

namespace Marine.AssetBundle
{
	/// <summary>
	/// 機体情報アセット(.unity3d)ロード用クラス
	/// </summary>
	public class AssetLoaderWithCache<T> where T : UnityEngine.Object
	{
		/// <summary>ロード済みリソース保持Dict</summary>
		Dictionary<string, T> assetDict = new Dictionary<string, T>();

		/// <summary>ロード/ロード済みリソース返却用コレクション</summary>
		Dictionary<string, Subject<T>> subjectDict = new Dictionary<string, Subject<T>>();

		/// <summary>
		/// キャッシュしているリソースの破棄
		/// </summary>
		public void ClearCache()
		{
			// A load still in flight will write its result back into assetDict after this call.
			// Only its subject is forgotten.
			this.assetDict.Clear();
			this.subjectDict.Clear();
		}

		/// <summary>
		/// アセットのロード
		/// </summary>
		/// <param name="assetBundleName">Asset bundle name.</param>
		/// <param name="assetName">Asset name.</param>
		public IObservable<T> LoadAssetAsObservable(string assetBundleName, string assetName)
		{
			// Bypasses the cache, so every call starts a new load.
			return AssetLoader.LoadAsObservable<T>(assetBundleName, assetName, true);
		}

		/// <summary>
		/// キャッシュを利用してアセットをロードするメソッド
		/// </summary>
		/// <param name="assetBundleName">Asset bundle name.</param>
		/// <param name="assetName">Asset name.</param>
		public IObservable<T> LoadAssetAsObservableWithCache(string assetBundleName, string assetName)
		{
			// 新規にストリームの発信機オブジェクトを作成して返す
			return (Observable.Create<T>(observer =>
			{
				// 機体情報アセットがロード済みである
				if (this.assetDict.ContainsKey(assetBundleName) && this.assetDict[assetBundleName] != null)
				{
					// ロード済みの内容を返却する
					observer.OnNext(this.assetDict[assetBundleName]);
					// On a cache hit, the value is emitted synchronously during Subscribe.
					observer.OnCompleted();
				}
				// 機体情報アセットがロード中である
				else if (this.subjectDict.ContainsKey(assetBundleName) && this.subjectDict[assetBundleName] != null)
				{
					// AssetLoader側のコールバックを受けてSubjectを更新する
					this.subjectDict[assetBundleName].Subscribe((info) =>
					{
						// 更新されたデータをコールバックに返す
						observer.OnNext(info);
						// This joins a load already in flight. A failed load removes its subject,
						// so a later call starts a new load.
						observer.OnCompleted();
					}, (exception) =>
					{
						// 例外データをコールバックに返す
						observer.OnError(exception);
					});
				}
				// 機体情報アセットがロード中ではなく、初めて参照される
				else
				{
					// Subject新規作成
					var subject = new Subject<T>();
					// Registered before the load starts, so concurrent requests for the same
					// bundle share one load. The key is the bundle name only; assetName is not
					// part of it.
					this.subjectDict[assetBundleName] = subject;

					// AssetLoader側のコールバックを受けてSubjectを更新する
					subject.Subscribe((info) =>
					{
						// 更新されたデータをコールバックに返す
						observer.OnNext(info);
						observer.OnCompleted();
					}, (exception) =>
					{
						// 例外データをコールバックに返す
						observer.OnError(exception);
					});

					// 機体情報アセットをロードする
					AssetLoader.LoadAsObservable<T>(assetBundleName, assetName, true).Subscribe((info) =>
					{
						// ロード済みデータのキャッシュを持っておく
						this.assetDict[assetBundleName] = info;

						// 機体データのSubjectをAssetLoaderからのコールバックで更新
						// ※⬆のSubscribeをNotifyしている処理
						subject.OnNext(info);
						// assetDict is filled before OnNext, so later calls take the cache-hit
						// branch.
						subject.OnCompleted();
					}, (exception) =>
					{
						// 例外発生の通知にハンドリング
						Subject<T> current;
						if (this.subjectDict.TryGetValue(assetBundleName, out current) && current == subject)
						{
							this.subjectDict.Remove(assetBundleName);
						}
						subject.OnError(exception);
					});
				}

				// Disposing does nothing: unsubscribing neither cancels the load nor detaches the
				// observer.
				return Disposable.Create(() =>
				{
				});
			}));
		}
	}
}
