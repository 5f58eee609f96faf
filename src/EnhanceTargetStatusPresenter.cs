/*
 * Shows the enhancement target; OnAwake must run before SetData(ShipModel), because it creates the
 * ship icon that SetData initialises.
 */
using UnityEngine;

namespace Marine
{
	namespace Menu
	{
		namespace Enhance
		{
			public class EnhanceTargetStatusPresenter : MonoBehaviour
			{
				[SerializeField]
				private EnhanceTargetStatusView view;

				private ShipIconLarge shipIcon;

				public void OnAwake()
				{
					shipIcon = view.CreateShipIcon();
				}
				public void SetData(ShipModel data)
				{
					shipIcon.Init(data);
				}
				public void SetData(CrewModel data)
				{

				}
				public void SetData(PartsModel data)
				{

				}
			}
		}
	}
}
