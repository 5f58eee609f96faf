/*
 * Empty model type; it holds no state for the control panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
	public class NullObjectControllUIModel
	{
	}
}
