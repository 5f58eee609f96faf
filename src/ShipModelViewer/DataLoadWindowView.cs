/*
 * Empty view component with no members.
 */
using UnityEngine;

namespace Marine.ShipModelViewer
{
	public class DataLoadWindowView : MonoBehaviour
	{
	}
}
