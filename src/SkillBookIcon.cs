/*
 * One skill book entry in the learn list: Init shows the item icon and held quantity, SetForcus
 * toggles the selection frame, and EnhanceSkillView binds taps to Button.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using VELBEVEX.Network;
using Marine.Menu.Popup;

namespace Marine
{
	namespace Menu
	{
		namespace Enhance
		{
			public class SkillBookIcon : MonoBehaviour
			{
				[SerializeField]
				private ItemIcon icon;
				[SerializeField]
				private GameObject selectedFrame;
				[SerializeField]
				private Text quantity;
				[SerializeField]
				private Button button;

				public Button Button { get { return button; } }
				public void Init(ItemModel model)
				{
					icon.Init(model);
					quantity.text = model.Quantity.ToString();
				}
				public void SetForcus(bool forcus)
				{
					selectedFrame.SetActive(forcus);
				}

			}
		}
	}
}
