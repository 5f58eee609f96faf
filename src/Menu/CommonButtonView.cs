/*
 * Exposes a serialized button and its disable panel for other code to drive.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
	public class CommonButtonView : MonoBehaviour
	{
		[SerializeField] private Button button;
		[SerializeField] private Image disablePanel;

		public Button Button => button;
		public Image DisablePanel => disablePanel;
	}
}
