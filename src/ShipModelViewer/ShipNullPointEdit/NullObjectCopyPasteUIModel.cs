/*
 * Empty model type; the copy/paste panel keeps no state here.
 */
using UnityEngine;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
	public class NullObjectCopyPasteUIModel
	{
	}
}
