/*
 * Writes a caller-formatted label and time string into two serialized Text widgets.
 */
namespace Marine.Menu.Factory
{
	using UnityEngine;
	using UnityEngine.UI;

	public class FactoryInfo : MonoBehaviour
	{

		[SerializeField]
		Text label;

		[SerializeField]
		Text time;

		public void SetLabel(string label)
		{
			this.label.text = label;
		}

		public void SetTime(string time)
		{
			this.time.text = time;
		}
	}
}
