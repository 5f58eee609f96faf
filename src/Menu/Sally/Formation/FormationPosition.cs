/*
 * Asset holding the six ship and badge positions for one formation layout.
 */
using UnityEngine;

namespace Marine.Menu.Sally.Formation
{
	public class FormationPosition : ScriptableObject
	{
		[SerializeField]
		private Vector2[] shipPos;
		[SerializeField]
		private Vector2[] badgePos;

		public Vector2[] ShipPos { get { return shipPos; } }
		public Vector2[] BadgePos { get { return badgePos; } }
	}
}
