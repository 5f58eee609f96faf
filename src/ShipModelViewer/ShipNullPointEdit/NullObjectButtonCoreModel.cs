/*
 * State of the null-slot button row: whether a slot is highlighted, which one (-1 for none), and
 * which slots hold a null object.
 */
using UnityEngine;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
	public class NullObjectButtonCoreModel
	{
		public bool IsHighlight { get; set; }
		public int HighlightIndex { get; set; }
		public bool[] IsExist { get; set; }
	}
}
