/*
 * Draws a six-stat radar chart. Each stat is divided by a maximum to give a ratio, which is fed to
 * a filled RadarChart and mirrored as a closed LineRenderer outline. Size, color style, line
 * width, sorting and outline fades are set through separate calls, and the component also runs in
 * edit mode. DrawGraph reads the stored width, height and color style, so SetSize and SetColor
 * take effect on the graph only from the next SetData.
 */
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using GameObjectExtension;

namespace Marine.Menu
{
	/// <summary>
	/// ステータスのグラフ描写クラス
	/// </summary>
	[ExecuteInEditMode]
	public class GraphManager : MonoBehaviour 
	{
		/// <summary>
		/// Values double as indexes into graphColor and lineColor through GetHashCode, so their
		/// order must match those arrays.
		/// </summary>
		public enum ColorStyle
		{
			Orange,
			Green
		}

		[SerializeField]
		RadarChart radar;           //円グラフ
		[SerializeField]
		LineRenderer radarLine;     //グラフ線
		[SerializeField]
		RectTransform background;   //背景用
		[SerializeField]
		RectTransform raderArea;    //円グラフサイズ
		[SerializeField]
		RectTransform lineArea;     //グラフ線サイズ
		/// <summary>
		/// Half of width and half of height are the outline's reach along x and y; SetSize
		/// overwrites both.
		/// </summary>
		[SerializeField]
		float width;                //グラフの横幅
		[SerializeField]
		float height;               //グラフの縦幅

		//グラフ線の座標
		Vector3[] points = new Vector3[7];
		//選択している色
		ColorStyle colorStyle = ColorStyle.Green;

		//グラフの色
		Color[] graphColor = {
			new Color(235 / 255f, 97 / 255f, 0 / 255f),     //Orange
			new Color(0 / 255f, 231 / 255f, 76 / 255f)      //Green
		};

		//グラフ線の色
		Color[] lineColor = {
			new Color(218 / 255f, 82 / 255f, 0 / 255f),     //Orange
			new Color(0 / 255f, 167 / 255f, 55 / 255f)      //Green
		};

		/// <summary>
		/// グラフに描写するステータスデータをセットする
		/// </summary>
		/// <param name="model">ステータスのデータのモデル</param>
		/// <param name="max">グラフ最大値　0~99で表示</param>
		public void SetData(StatusModel model, int max = -1)
		{
			//最大値の設定をしていなければ、全艦で最も数値の高いデータを基準にする
			int maxNo = max == -1 ? model.GetGraphMax() : max;

			DrawGraph(model, maxNo);
		}

		/// <summary>
		/// グラフを描く
		/// </summary>
		void DrawGraph(StatusModel model, int max)
		{
			// Hp is divided by 3 before the ratio is taken. For example, with max 100, Hp 240
			// gives 240/3/100 = 0.8 and FirePower 50 gives 0.5.
			float maxNo = max;
			//ステータスの数値から描写する率を出す
			float hp = model.Hp / 3f / maxNo;
			float firepower = model.FirePower / maxNo;
			float torpedo = model.Torpedo / maxNo;
			float armor = model.Armor / maxNo;
			float speed = model.Speed / maxNo;
			float accuracy = model.Accuracy / maxNo;

			//セットしたデータが反映されるように描写を一度リセットする
			radar.enabled = false;
			//率をセット
			radar.SetVolume(0, hp);
			radar.SetVolume(1, firepower);
			radar.SetVolume(2, torpedo);
			radar.SetVolume(3, armor);
			radar.SetVolume(4, speed);
			radar.SetVolume(5, accuracy);
			//描写を最新化し、描写
			radar.enabled = true;


			//Green時は後ろに表示するため、Z軸を調整
			float zPos = colorStyle == ColorStyle.Green ? -0.5f : -1;

			//グラフ線に座標をセット。率によって点の座標を移動
			points[0] = points[6] = new Vector3(width * 0.5f * Mathf.Cos(90 * Mathf.Deg2Rad), height * 0.5f * Mathf.Sin(90 * Mathf.Deg2Rad), zPos) * hp;
			// The vertices run clockwise from the top: hp at 90°, firepower at 30°, torpedo at
			// 330°, armor at 270°, speed at 210° and accuracy at 150°. Element 6 repeats element 0
			// to close the loop. Because the whole vector is scaled by the ratio, zPos is scaled
			// too. For example, with width 200 and ratio 0.5, firepower lands at x =
			// 100·cos30°·0.5 ≈ 43.3.
			points[1] = new Vector3(width * 0.5f * Mathf.Cos(30 * Mathf.Deg2Rad), height * 0.5f * Mathf.Sin(30 * Mathf.Deg2Rad), zPos) * firepower;
			points[2] = new Vector3(width * 0.5f * Mathf.Cos(330 * Mathf.Deg2Rad), height * 0.5f * Mathf.Sin(330 * Mathf.Deg2Rad), zPos) * torpedo;
			points[3] = new Vector3(width * 0.5f * Mathf.Cos(270 * Mathf.Deg2Rad), height * 0.5f * Mathf.Sin(270 * Mathf.Deg2Rad), zPos) * armor;
			points[4] = new Vector3(width * 0.5f * Mathf.Cos(210 * Mathf.Deg2Rad), height * 0.5f * Mathf.Sin(210 * Mathf.Deg2Rad), zPos) * speed;
			points[5] = new Vector3(width * 0.5f * Mathf.Cos(150 * Mathf.Deg2Rad), height * 0.5f * Mathf.Sin(150 * Mathf.Deg2Rad), zPos) * accuracy; ;

			//グラフ線を更新
			radarLine.SetPositions(points);
		}

		/// <summary>
		/// グラフの大きさをセットする
		/// </summary>
		public void SetSize(int w,int h)
		{
			this.width = w;
			this.height = h;

			var size = new Vector2(w, h);

			//背景、円グラフ、グラフ線それぞれに大きさをセットする
			background.sizeDelta = size;
			raderArea.sizeDelta = size;
			lineArea.sizeDelta = size;
		}

		/// <summary>
		/// グラフの色をセットする
		/// </summary>
		public void SetColor(ColorStyle col)
		{
			this.colorStyle = col;

			//色をセット
			var c = graphColor[col.GetHashCode()];
			var l = lineColor[col.GetHashCode()];

			// The outline uses the line color as stored. The fill uses the graph color with its
			// alpha set to 0.3.
			radarLine.startColor = radarLine.endColor = l;
			c.a = 0.3f;
			radar.color = c;

		}

		/// <summary>
		/// グラフの線の太さをセットする
		/// </summary>
		public void SetLineSize(float size = 0.05f)
		{
			radarLine.startWidth = size;
			radarLine.endWidth = size;
		}

		/// <summary>
		/// 表示するcanvasの依存関係で出てほしい条件をセットしている
		/// </summary>
		public void SetLayer(Canvas canvas, string layerName = "Popup")
		{
			// Sorted one above the canvas's order so the outline renders over that canvas's UI.
			radarLine.sortingOrder = canvas.sortingOrder + 1;
			radarLine.sortingLayerName = layerName;
		}

		public void SetGameObjectLayer(string layerName)
		{
			radarLine.SetLayer(layerName, true);	//layer設定
		}
		/// <summary>
		/// Moves the outline to the Graph sorting layer. OnBackground does nothing.
		/// </summary>
		public void OnForeground()
		{
			radarLine.sortingLayerName = "Graph";
		}

		public void OnBackground()
		{
		}

		public void StartAnimation()
		{
			// Animates the outline's alpha from 0 to 1 through NumberCountAsObservable. On
			// completion the alpha is forced to exactly 1.
			Color lineCol = lineColor[colorStyle.GetHashCode()];

			//線の透明度を徐々に濃くする
			this.NumberCountAsObservable(0f, 1f, .2f)
				.Subscribe(rate =>
				{
					lineCol.a = rate;
					radarLine.startColor = radarLine.endColor = lineCol;
				}, () =>
				{
					lineCol.a = 1f;
					radarLine.startColor = radarLine.endColor = lineCol;
				});
		}

		public void EndAnimation()
		{
			// The same approach in reverse: alpha counts from 1 down to 0 and is forced to exactly
			// 0 on completion.
			Color lineCol = lineColor[colorStyle.GetHashCode()];

			//線の透明度を徐々に薄くする
			this.NumberCountAsObservable(1f, 0f, .2f)
				.Subscribe(rate =>
				{
					lineCol.a = rate;
					radarLine.startColor = radarLine.endColor = lineCol;
				}, () =>
				{
					lineCol.a = 0f;
					radarLine.startColor = radarLine.endColor = lineCol;
				});
		}

		/// <summary>
		/// 背景表示・非表示状態を切り替える
		/// </summary>
		public void ShowBg(bool isShow)
		{
			background.gameObject.SetActive (isShow);
		}
	}
}
