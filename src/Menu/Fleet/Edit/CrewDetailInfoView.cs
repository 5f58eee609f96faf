/*
 * Exposes the RectTransform under which the presenter creates crew icons.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Fleet.Edit
{
	public class CrewDetailInfoView : MonoBehaviour
	{
		[SerializeField] private RectTransform crewBase;		// 住人リストのBase

		// プロパティ
		public RectTransform CrewBase => crewBase;					// 住人リストのBase
	}
}
