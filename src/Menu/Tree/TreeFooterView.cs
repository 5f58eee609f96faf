/*
 * Holds the footer's next and movie buttons, set in the inspector, and exposes them read-only.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Tree
{
	public class TreeFooterView : MonoBehaviour
	{
		[SerializeField]
		private CommonButton nextButton;
		public CommonButton NextButton{ get{ return nextButton;}}
		[SerializeField]
		private CommonButton movieButton;
		public CommonButton MovieButton{ get{ return movieButton;}}
	}
}
