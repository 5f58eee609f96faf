/*
 * Draws the right half of the ship detail page: tab panels, numeric status fields, cost,
 * description text, a status graph, and the skill scroll area that the presenter fills. Start
 * wires every tab button and creates the graph, so SwitchStatus and the animation methods depend
 * on Start having run. Tabs are exclusive: choosing one hides every panel, shows its own and
 * records its index.
 */
namespace Marine.Menu.Collection.ShipDetail
{
	using System.Collections.Generic;
	using GameObjectExtension;
	using VELBEVEX.Text;
	using UniRx;
	using UnityEngine;
	using UnityEngine.UI;

	public class CollectionShipRightPageView : MonoBehaviour 
	{
		[SerializeField]
		private List<TabButton> tab;

		private int selectButton;
		public int SelectButton
		{
			get
			{
				return this.selectButton;
			}
		}

		[SerializeField]
		private Text capability;

		[SerializeField]
		private Text[] status;

		[SerializeField]
		private Text aircraft;

		[SerializeField]
		private Text cost;

		[SerializeField]
		private Transform graphParent;

		[SerializeField]
		private GraphManager graphPrefab;

		[SerializeField]
		private Canvas graphCanvas;

		private GraphManager currentGraph;

		[SerializeField]
		private ScrollRect skillScroll;

		public ScrollRect SkillScroll
		{
			get
			{
				return this.skillScroll;
			}
		}

		[SerializeField]
		private Text chronology;

		public Text Chronology
		{
			get
			{
				return this.chronology;
			}
		}

		public void Start()
		{
			// Each handler captures its own TabButton, so a click knows which tab to select
			// without looking it up.
			foreach (var t in this.tab)
			{
				// ボタンのコールバックを登録
				this.SetTabButtonCallback(t);
			}

			// グラフを作成
			this.currentGraph = Instantiate<GraphManager>(this.graphPrefab, this.graphParent, false);
			this.currentGraph.SetLayer(this.graphCanvas, "Default");
			this.currentGraph.SetLineSize(0.15f);
			this.currentGraph.SetLayer("Default", true);
		}

		/// <summary>
		/// Every reset returns the page to the first tab.
		/// </summary>
		public void OnInitialize()
		{
			// タブボタンの挙動を初期化
			this.InvokeTabButton(0);
		}

		/// <summary>
		/// ステータスを描画する
		/// </summary>
		public void SetStatus(CollectionShipModel model)
		{
			this.cost.text = model.Cost.ToString();

			this.chronology.text = model.Description;
		}

		/// <summary>
		/// ステータスを切り替える
		/// </summary>
		public void SwitchStatus(CollectionShipModel model, bool max = false)
		{
			// The capability text, the numeric fields and the graph all take the same StatusModel,
			// either max or current.
			var newModel = max ? model.MaxStatus : model.Status;
			this.capability.text = newModel.Capability.ToString();
			var statusList = newModel.ToArray();
			// The loop follows the status array's length, so the serialized Text array needs at
			// least as many entries as ToArray returns.
			for (int i = 0; i < statusList.Length; i++)
			{
				this.status[i].text = statusList[i].ToString();
			}
			this.aircraft.text = model.Aircraft.ToString();
			this.currentGraph.SetData(max ? model.MaxStatus : model.Status, -1);
		}

		/// <summary>
		/// グラフの表示を切り替える
		/// </summary>
		public void ShowGraph(bool isShow)
		{
			this.graphParent.gameObject.SetActive(isShow);
		}
		
		/// <summary>
		/// タブを切り替える
		/// </summary>
		public void InvokeTabButton(int index)
		{
			// The index is into the serialized tab list; an index past its end throws.
			this.OnClickButtonCallback(this.tab[index]);
		}

		/// <summary>
		/// ボタンのコールバック登録
		/// </summary>
		public void SetTabButtonCallback(TabButton tabButton)
		{
			tabButton.button
				.OnClickAsObservableWithTime()
				.Subscribe(unit =>
				{
					this.OnClickButtonCallback(tabButton);
				});
		}

		/// <summary>
		/// グラフ演出開始
		/// </summary>
		public void StartAnimation()
		{
			this.currentGraph.StartAnimation();
		}

		/// <summary>
		/// グラフ演出停止
		/// </summary>
		public void EndAnimation()
		{
			this.currentGraph.EndAnimation();
		}

		/// <summary>
		/// タブボタン押下
		/// </summary>
		private void OnClickButtonCallback(TabButton tabButton)
		{
			// Every panel is hidden and every button cover is shown first, so only the chosen tab
			// ends up visible and uncovered.
			foreach (var t in this.tab)
			{
				t.obj.SetActive(false);
				t.buttonCover.SetActive(true);
			}
			tabButton.obj.SetActive(true);
			tabButton.buttonCover.SetActive(false);

			// IndexOf returns -1 for a tab not in the list; the wired buttons and InvokeTabButton
			// only pass tabs from that list.
			this.selectButton = this.tab.IndexOf(tabButton);
		}
	}
}
