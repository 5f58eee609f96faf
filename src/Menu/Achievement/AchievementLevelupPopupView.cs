/*
 * Writes a LevelupInfoModel into the level-up popup's text fields, showing before and after values
 * side by side, and exposes the close button so the presenter can subscribe to it.
 */
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX;

namespace Marine.Menu.Achievement {
	public class AchievementLevelupPopupView : MonoBehaviour {

		[SerializeField]
		private Text levelText;

		[SerializeField]
		private Text previousCostMax;

		[SerializeField]
		private Text currentCostMax;

		[SerializeField]
		private Text previousStaminaMax;

		[SerializeField]
		private Text currentStaminaMax;

		[SerializeField]
		private Text staminaInfo;

		[SerializeField]
		private Text previousStamina;

		[SerializeField]
		private Text currentStamina;

		[SerializeField]
		private Button closeButton;
		public Button CloseButton { get { return closeButton; } }

		public void SetData(LevelupInfoModel data) {
			// The localized LevelupText format receives BeforeLevel as argument 0 and AfterLevel
			// as argument 1.
			levelText.text = string.Format(
				VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Achievement.LevelupText),
				data.BeforeLevel,
				data.AfterLevel);

			previousCostMax.text = data.PreviousFleetCost.ToString();
			currentCostMax.text = data.MaxFleetCost.ToString();

			previousStaminaMax.text = data.BeforeStamina.MaxValue.ToString();
			currentStaminaMax.text = data.AfterStamina.MaxValue.ToString();
			// The info line receives the stamina gained, taken from the current values rather than
			// the maxima. For example, a current stamina of 20 before and 45 after gives 25.
			staminaInfo.text = string.Format(
				VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Achievement.LevelupInfo),
				data.AfterStamina.CurrentValue - data.BeforeStamina.CurrentValue);

			previousStamina.text = data.BeforeStamina.CurrentValue.ToString();
			currentStamina.text = data.AfterStamina.CurrentValue.ToString();
		}
	}
}
