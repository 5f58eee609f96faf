/*
 * Rebuilds the recommended-ship tiles for a sea area and checks a fleet against them. Create
 * destroys the previous tiles, then clones originNeedShip under recommendShipGroup once for each
 * recommended category. JudgeRecommendShipIncluded colours each tile and returns true when every
 * tile found a matching ship.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Marine.Menu.Home.Port.Expedition
{
	public class RecommendShipPresenter : MonoBehaviour
	{
		[SerializeField]
		private RecommendShip originNeedShip = null;

		[SerializeField]
		private RectTransform recommendShipGroup = null;

		private List<RecommendShip> recommendShipList = new List<RecommendShip>();

		public void Create(ExpeditionSeaModel seaModel)
		{
			foreach (var recommendShip in recommendShipList) 
			{
				Destroy(recommendShip.gameObject);
			}
			recommendShipList.Clear();

			foreach (var category in seaModel.RecommendedShipCategoryArray)
			{
				var newObj = Instantiate<RecommendShip>(originNeedShip, recommendShipGroup);
				// Resetting the local transform places each clone at the group's origin with unit
				// scale, whatever the template's transform is.
				newObj.transform.localPosition = Vector3.zero;
				newObj.transform.localEulerAngles = Vector3.zero;
				newObj.transform.localScale = Vector3.one;
				newObj.Setup(category);

				recommendShipList.Add(newObj);
			}
		}

		public bool JudgeRecommendShipIncluded(FleetModel fleetModel)
		{
			var recommandShipCount = recommendShipList.Count;
			var matchshipCount = 0;

			foreach (var matchShip in recommendShipList)
			{
				matchShip.SetColor(false);
				foreach (var ship in fleetModel.ShipList)
				{
					if (matchShip.CategoryId == ship.Category)
					{
						matchShip.SetColor(true);
						matchshipCount++;
						// The break counts each tile at most once, even when several ships share
						// its category, so matchshipCount never exceeds the tile count. With no
						// tiles, 0 <= 0 returns true.
						break;
					}
				}
			}
			return recommandShipCount <= matchshipCount;
		}
	}
}
