/*
 * A page indicator dot whose on state is simply whether its highlight image is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Sally
{
	public class PageNationIcon : MonoBehaviour
	{
		[SerializeField] Image onImage;

		public bool IsOn
		{
			get
			{
				return onImage.enabled;
			}
			set
			{
				onImage.enabled = value;
			}
		}
	}
}
