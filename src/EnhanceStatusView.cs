/*
 * Holds the star container and the text slots that EnhanceStatusPresenter writes to by index.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine
{
	namespace Menu
	{
		namespace Enhance
		{
			public class EnhanceStatusView : MonoBehaviour
			{
				[SerializeField]
				private GameObject stars;
				[SerializeField]
				private Text[] texts;

				public GameObject Stars { get { return stars; } }
				public Text[] Texts { get { return texts; } }
			}
		}
	}
}
