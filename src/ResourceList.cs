using System;
using UnityEngine;
using UnityEngine.UI;

namespace Marine
{
	namespace Menu
	{
		/// <summary>
		/// 強化に必要なリソース
		/// </summary>
		public class ResourceList : MonoBehaviour
		{
			/// <summary>
			///リソースデータ
			/// </summary>
			[System.Serializable]
			public struct Data
			{
				/// <summary>
				/// アイコン
				/// </summary>
				public Image icon;
				/// <summary>
				/// 必須数
				/// </summary>
				public Text num;
			}

			/// <summary>
			/// 表示用UI
			/// </summary>
			[SerializeField] private Data[] datas = null;

			/// <summary>
			/// 表示内容を更新する
			/// </summary>
			/// <param name="resources">表示するデータ</param>
			public void UpdateResource(ItemModel[] resources)
			{
				// Slots beyond the resource count are hidden; resources beyond the slot count are
				// not shown.
				for (int i = 0; i < datas.Length; i++)
				{
					Data data = datas[i];
					if (i < resources.Length)
					{
						ItemModel resource = resources[i];
						data.icon.sprite = resource.Icon;
						data.num.text = resource.Quantity.ToString();
						data.icon.gameObject.SetActive(true);
						data.num.gameObject.SetActive(true);
					}
					else
					{
						// Hidden slots are shown again by a later call with more resources.
						data.icon.gameObject.SetActive(false);
						data.num.gameObject.SetActive(false);
					}
				}
			}

			public void UpdateResource(ItemModel resource)
			{
				for (int i = 0; i < datas.Length; i++)
				{
					Data data = datas[i];
					// Only the first slot shows the single resource; all others are hidden.
					if (i < 1)
					{
						data.icon.sprite = resource.Icon;
						data.num.text = resource.Quantity.ToString();
						data.icon.gameObject.SetActive(true);
						data.num.gameObject.SetActive(true);
					}
					else
					{
						data.icon.gameObject.SetActive(false);
						data.num.gameObject.SetActive(false);
					}
				}
			}
		}
	}
}
