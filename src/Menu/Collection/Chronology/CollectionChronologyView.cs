/*
 * Empty component for the chronology view object; it has no state or behavior.
 */
using UnityEngine;

namespace Marine.Menu.Collection.Chronology
{
	public class CollectionChronologyView : MonoBehaviour
	{
	}
}
