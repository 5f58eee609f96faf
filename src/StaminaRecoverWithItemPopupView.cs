/*
 * Holds the controls of the popup that offers to restore stamina with an item, and fills its
 * texts. SetView writes the title and description only for PvP stamina; for other stamina types
 * both texts keep whatever they held.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine
{
	namespace Menu
	{
		namespace Popup
		{
			public class StaminaRecoverWithItemPopupView : MonoBehaviour
			{
				[SerializeField]
				private Button recoverButton;

				[SerializeField]
				private Button closeButton;

				[SerializeField]
				private Text title;

				[SerializeField]
				private Text description;

				[SerializeField]
				private RectTransform costBoardBase;

				public Button RecoverButton
				{
					get
					{
						return recoverButton;
					}
				}

				public Button CloseButton
				{
					get
					{
						return closeButton;
					}
				}

				public RectTransform CostBoardBase
				{
					get
					{
						return costBoardBase;
					}
				}

				public void SetView(StaminaType staminaType, bool isAutomatically)
				{
					switch (staminaType)
					{
						case StaminaType.Pvp:
							title.text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.PvP.RecoverPvPStamina);
							// When isAutomatically is true, the lack-of-stamina explanation comes
							// first, then a newline and the recovery question; otherwise only the
							// question is shown.
							description.text = (isAutomatically? VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.PvP.LackStaminaDescription) + "\n" + VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.PvP.LackStaminaQuestionWithItem) : VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.PvP.LackStaminaQuestionWithItem));
							break;
					}
				}

			}
		}
	}
}
