/*
 * Keeps a scroll list of prefab copies and switches off items that fall outside the visible band.
 * Each copy is wrapped in its own "layer" RectTransform under the ScrollRect content. Init must
 * run first: it records the viewport and item heights and, when checking is enabled, subscribes a
 * per-frame watcher. That watcher calls CheckActive whenever the content's y moves or isForceCheck
 * is set. Add, Load and RemoveAt set isForceCheck so the next frame re-evaluates visibility. Load
 * clears the list, then adds one item per frame until num exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Marine
{
	namespace Menu
	{
		/// <summary>
		/// コンポーネントとGameObjectのリスト型
		/// </summary>
		/// <typeparam name="T">コンポーネント</typeparam>
		public class ScrollAssistant<T> where T : MonoBehaviour
		{
			/// <summary>
			/// リスト要素の場所把握用の領域と
			/// </summary>
			private struct CheckInfo
			{
				public int beginIndex;
				public int endIndex;
				public float length;
				/// <summary>
				/// Item height from the prefab's sizeDelta; CheckActive uses it as the margin
				/// beyond each edge of the visible band.
				/// </summary>
				public float height;

				/// <summary>
				/// Content y at the last check; Init seeds float.MaxValue so the watcher's first
				/// frame always runs CheckActive.
				/// </summary>
				public float prevPos;
				public float nowPos;
			}
			/// <summary>
			/// リスト管理用構造体
			/// </summary>
			private struct ListData
			{
				public T item;
				/// <summary>
				/// Parent of item; hiding or destroying it also hides or removes the item.
				/// </summary>
				public GameObject layer;
			}

			/// <summary>
			/// スクロールリスト
			/// </summary>
			private ScrollRect scroll;
			/// <summary>
			/// 生成するプレハブ
			/// </summary>
			private T prefab;
			/// <summary>
			/// リストの中身オブジェクト
			/// </summary>
			private List<T> items = new List<T>();
			public List<T> Items { get { return items; } }
			/// <summary>
			/// リスト管理用の構造体
			/// </summary>
			private List<ListData> listData = new List<ListData>();
			/// <summary>
			/// ロード処理
			/// </summary>
			private IDisposable loadingDispose;
			private IDisposable checkDispose;
			/// <summary>
			/// 表示更新許可判定
			/// </summary>
			private bool isCheckActive = true;
			/// <summary>
			/// Makes the watcher run CheckActive on the next frame even when the content hasn't
			/// moved; the watcher clears it.
			/// </summary>
			private bool isForceCheck = false;
			/// <summary>
			/// 表示状態のチェック用データ
			/// </summary>
			CheckInfo check = new CheckInfo();

			/// <summary>
			/// リストの初期化
			/// </summary>
			/// <param name="scroll">スクロールリスト</param>
			/// <param name="prefab">生成プレハブ</param>
			public void Init(ScrollRect scroll, T prefab, bool bIsCheck = true)
			{
				this.scroll = scroll;
				this.prefab = prefab;
				this.isCheckActive = bIsCheck;

				check.prevPos = float.MaxValue;
				// Height of the ScrollRect's rect: a rect spanning y -300 to 300 gives 600.
				check.length = this.scroll.GetComponent<RectTransform>().rect.max.y - this.scroll.GetComponent<RectTransform>().rect.min.y;
				check.height = this.prefab.gameObject.GetComponent<RectTransform>().sizeDelta.y;
				// The null check stops a repeated Init from adding a second watcher; AddTo ends
				// the watcher when the ScrollRect is destroyed.
				if (checkDispose == null && isCheckActive)
				{
					checkDispose = Observable.EveryUpdate().Where(_ => (this.scroll != null && this.scroll.content != null))
						.Where(_ => check.prevPos != scroll.content.transform.localPosition.y || isForceCheck)
						.Subscribe(_ =>
						{
							check.prevPos = scroll.content.transform.localPosition.y;
							isForceCheck = false;
							//表示状態チェック
							CheckActive();
						}).AddTo(scroll);
				}
			}

			/// <summary>
			/// 対象のプレハブを num 個分追加
			/// </summary>
			/// <param name="num">追加する数</param>
			public void Add(int num)
			{
				for (int i = 0; i < num; i++)
				{
					Add();
				}
				isForceCheck = true;
			}

			/// <summary>
			/// 対象のプレハブをリストに1個追加
			/// </summary>
			public T Add()
			{
				T t = GameObject.Instantiate(prefab);
				t.name = "ScrollItem" + listData.Count;
				var recT = t.GetComponent<RectTransform>();
				recT.anchorMax = new Vector2(0.5f, 0.5f);
				recT.anchorMin = new Vector2(0.5f, 0.5f);
				recT.pivot = new Vector2(0.5f, 0.5f);
				recT.localPosition = Vector3.zero;
				//手動管理用Layoutを作成
				GameObject layer = new GameObject("layer");
				RectTransform layerRec = layer.AddComponent<RectTransform>();
				// The layer copies the item's size, so layout on the content places layers, and
				// CheckActive reads the layers' positions.
				layerRec.sizeDelta = t.GetComponent<RectTransform>().sizeDelta;

				layer.transform.SetParent(scroll.content, false);
				t.transform.SetParent(layer.transform, false);

				items.Add(t);

				ListData data = new ListData();
				data.item = t;
				data.layer = layer;
				listData.Add(data);

				return t;
			}

			/// <summary>
			/// リストをクリア
			/// </summary>
			public void Clear()
			{
				//コンテンツ開始地点に場所を合わせる
				if (listData.Count > 0)
				{
					Vector3 pos = scroll.content.transform.localPosition;
					pos.y = 0;
					scroll.content.transform.localPosition = pos;
				}

				foreach (var t in listData)
				{
					GameObject.Destroy(t.layer);
				}
				if (loadingDispose != null)
				{
					loadingDispose.Dispose();
					loadingDispose = null;
				}
				listData.Clear();
				items.Clear();
			}

			/// <summary>
			/// 終了メソッド
			/// </summary>
			/// <param name="index">消したい要素</param>
			public void RemoveAt(int index)
			{
				// The entry stays in items and listData, so indices keep matching; CheckActive
				// skips the hidden layer.
				listData[index].layer.gameObject.SetActive(false);
				isForceCheck = true;
			}

			/// <summary>
			/// リストをループ
			/// </summary>
			/// <param name="action">要素に対する処理内容</param>
			public void ForLoop(Action<T, int> action)
			{
				for (int i = 0; i < items.Count; i++)
				{
					action(items[i], i);
				}
			}

			/// <summary>
			/// スクロールを数分ロード
			/// </summary>
			/// <param name="num">ロードする数</param>
			/// <param name="onInit">初回だけ実行</param>
			public void Load(int num, Action<T, int> onInit)
			{
				check.beginIndex = check.endIndex = 0;

				if (loadingDispose != null)
				{
					loadingDispose.Dispose();
					loadingDispose = null;
				}
				Clear();
				Vector3 pos = scroll.content.transform.localPosition;
				pos.y = 0;
				scroll.content.transform.localPosition = pos;

				int count = 0;
				// TakeWhile stops once items.Count reaches num, giving one Add per frame: num 3
				// adds items over three frames with count 0, 1, 2, and num 0 adds none.
				loadingDispose = Observable.EveryUpdate().TakeWhile(_ => items.Count < num)
					.Where(_ => scroll != null)
					.Subscribe(_ =>
				{
					T item = Add();
					onInit(item, count);
					isForceCheck = true;
					count++;
				}, () =>
				{
					loadingDispose = null;
				}).AddTo(scroll);
			}

			/// <summary>
			/// スクロールリストアクティブ状態のチェック
			/// </summary>
			public void CheckActive()
			{
				float scrollPos = scroll.content.transform.localPosition.y;
				float h = check.height;
				float len = check.length;

				bool bIsActive = false;
				for (var i = 0; i < listData.Count; i++)
				{
					var layer = listData[i].layer;

					if (layer.gameObject.activeSelf == false) continue;

					T item = listData[i].item;
					// Negating the layer's y gives its distance below the content origin,
					// comparable with the content's scrolled y.
					float pos = -layer.transform.localPosition.y;

					bool bCheckResult = true;
					// With h 100, len 600 and scrollPos 200, pos 150 stays on (250 is not below
					// 200) and pos 900 stays on (800 is not above 800). Pos 50 and pos 1000 turn
					// off.
					if (pos + h < scrollPos ||
						pos - h > scrollPos + len)
					{
						bCheckResult = false;
					}

					if (item.gameObject.activeSelf != bCheckResult)
					{
						item.gameObject.SetActive(bCheckResult);
					}

					//非表示はここまででチェックを終了
					bool bIsActiveNow = bCheckResult;
					// After a visible item, the first hidden one ends the check: every later item
					// is switched off without testing, which assumes items run top to bottom.
					if (bIsActive && bIsActiveNow == false)
					{
						//残りを全て消す
						for (var j = i; j < items.Count; j++)
						{
							item = listData[j].item;
							if (item.gameObject.activeSelf == true)
							{
								item.gameObject.SetActive(false);
							}
						}
						break;
					}
					bIsActive = bIsActiveNow;
				}
			}
		}
	}
}
