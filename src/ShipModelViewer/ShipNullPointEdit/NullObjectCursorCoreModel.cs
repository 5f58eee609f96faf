/*
 * Holds a fixed array of ten NullObjectCursor slots, whose entries start null; the getter returns
 * the array itself, not a copy.
 */
using UnityEngine;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
	public class NullObjectCursorCoreModel
	{
		private NullObjectCursor[] nullObjectObjectArray = new NullObjectCursor[10];

		public NullObjectCursor[] NullObjectArray
		{
			get
			{
				return nullObjectObjectArray;
			}
		}
	}
}
