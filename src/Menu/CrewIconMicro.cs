/*
 * Micro-sized crew icon component holding a serialized reference to its CrewIconMicroView.
 */
using UnityEngine;

namespace Marine.Menu
{
	public class CrewIconMicro : MonoBehaviour
	{
		[SerializeField]
		private CrewIconMicroView view;

		public void Init()
		{
		}

		public void SetData()
		{
		}
	}
}
