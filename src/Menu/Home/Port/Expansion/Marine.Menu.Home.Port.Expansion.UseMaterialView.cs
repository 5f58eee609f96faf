/*
 * Serialized slots for the material cost panel. The icon, cost and stock arrays are indexed in
 * parallel, so slot i must line up across all three. The cost and stock arrays need at least as
 * many entries as the icon array, because UseMaterialPresenter loops over the icon length.
 */
namespace Marine.Menu.Home.Port.Expansion
{
	using UnityEngine;
	using UnityEngine.UI;

	using System.Collections.Generic;

	/// <summary>
	/// 建造時素材表示.
	/// </summary>
	public class UseMaterialView : MonoBehaviour {

		// each expedition icons image.
		[SerializeField]
		private Image[] materialIconList;
		public Image[] MaterialIconList{ 
			get { return this.materialIconList; } 
		}
		// Cost Number Text.
		[SerializeField]
		private Text[] materialCostTextList;
		public Text[] MaterialCostTextList {
			get { return this.materialCostTextList; }
		}
		// Stock Number Text.
		[SerializeField]
		private Text[] materialStockTextList;
		public Text[] MaterialStockTextList {
			get { return this.materialStockTextList; }
		}

		[SerializeField]
		private List<Button> boostButtons = null;
		public List<Button> BoostButtons {
			get { return this.boostButtons; }
		}
	}
}
