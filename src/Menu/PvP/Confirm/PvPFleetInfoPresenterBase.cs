/*
 * Builds and fills a fleet panel for a PvP opponent. Create instantiates the capability number and
 * ship group under the view's anchors and must run before SetData. SetData then writes ships,
 * name, flagship skill, capability and formation. Remove destroys both instances and runs again on
 * destroy.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Marine.Battle;
using Marine.Menu.Popup;

namespace Marine.Menu.PvP.Confirm
{
	public class PvPFleetInfoPresenterBase : MonoBehaviour
	{
		[SerializeField]
		PvPPlayerFleetInfoView view;

		[SerializeField]
		PvPShipGroup shipGroupPrefab;
		[SerializeField]
		DetailShipPopupPresenter detailShipPopupPrefab;
		[SerializeField]
		DesignNumber designNumberPrefab;

		PvPShipGroup shipGroup;

		DesignNumber designNumber;

		public void Create()
		{
			designNumber = Instantiate(designNumberPrefab, view.CapabilityBase, false);
			shipGroup = Instantiate(shipGroupPrefab, view.ShipGroupBase, false);
			shipGroup.CreateFleet();

			shipGroup.GetFormation().EnableButton(false);
		}

		public void SetData(PvPEnemyModel enemy)
		{
			shipGroup.SetData(enemy.ShipList, SingletonClass<PvPModelManager>.Instance.PvPModel);
			view.SetPlayerName(enemy.Name);

			// The flagship skill comes from the first ship; for an empty list it is skipped and
			// the previous label stays.
			if(enemy.ShipList.Length > 0)
			{
				view.SetFlagShipSkill(enemy.ShipList[0].FlagshipSkill.Name);
			}

			designNumber.SetNo(enemy.Capability);

			shipGroup.GetFormation().SetData(enemy.FormationId);
		}

		public void Remove()
		{
			if(designNumber != null)
			{
				Destroy(designNumber.gameObject);
				designNumber = null;
			}

			if(shipGroup != null)
			{
				Destroy(shipGroup.gameObject);
				shipGroup = null;
			}
		}

		void OnDestroy()
		{
			Remove();
		}
	}
}
