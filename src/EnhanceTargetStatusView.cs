/*
 * Creates the large ship icon under the configured parent.
 */
using UnityEngine;

namespace Marine
{
	namespace Menu
	{
		namespace Enhance
		{
			public class EnhanceTargetStatusView : MonoBehaviour
			{
				[SerializeField]
				private ShipIconLarge prefab;
				[SerializeField]
				private Transform parent;

				private ShipIconLarge ship;

				public ShipIconLarge CreateShipIcon()
				{
					// Each call makes a new instance and ship keeps only the latest; SetParent
					// with false keeps the prefab's local layout.
					ship = Instantiate(prefab);
					ship.transform.SetParent(parent, false);
					return ship;
				}
			}
		}
	}
}
