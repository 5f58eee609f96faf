/*
 * Drives one home-screen footer button. SetData chooses a notice flag for the button type, resets
 * the CanvasGroup alpha, shows or hides the highlight images and mask, then applies the locked
 * state. Awake must run first, because it caches the CanvasGroup that SetData uses.
 */
namespace Marine.Menu.Home
{
	using UnityEngine;
	using UnityEngine.UI;

	[RequireComponent(typeof(CanvasGroup))]
	public class FooterButtonView : MonoBehaviour
	{
		[System.Serializable]
		public struct DisableState
		{
			public GameObject[] lockedObjects;
			public Text lockedText;
		}

		[SerializeField] private Button nextButton;
		[SerializeField] private Image specialImage;
		[SerializeField] private Image noticeImage;
		[SerializeField] private GameObject mask;
		[SerializeField] private DisableState disableState;

		private CanvasGroup canvasGroup;

		public Button NextButton { get { return this.nextButton; } }

		private void Awake()
		{
			this.canvasGroup = GetComponent<CanvasGroup>();
		}

		public void SetData(FooterButtonType type, bool disable)
		{
			bool isNotice = false;
			// With no time keeper, no notice shows for any type, even Salvage, whose flag comes
			// from HomeModel.
			if (SingletonClass<GameModel>.Instance.CompleteTimeKeeper != null)
			{
				switch (type)
				{
				case FooterButtonType.Fleet:  isNotice = SingletonClass<GameModel>.Instance.CompleteTimeKeeper.IsFactoryCompleted; break;
				case FooterButtonType.Base:   isNotice = SingletonClass<GameModel>.Instance.CompleteTimeKeeper.IsTownCompleted; break;
				case FooterButtonType.Salvage: isNotice = SingletonClass<HomeModel>.Instance.IsPickupGacha; break;
				}
			}

			this.canvasGroup.alpha = 1.0f;
			this.specialImage.gameObject.SetActive(isNotice);
			this.noticeImage.gameObject.SetActive(isNotice);
			this.mask.SetActive(isNotice);

			this.SetDisable(type, disable);
		}

		private void SetDisable(FooterButtonType type, bool disable)
		{
			this.NextButton.interactable = !disable;

			// The copied struct still refers to the same array and Text, so the changes reach the
			// scene objects.
			DisableState state = this.disableState;
			// Locked objects show only while the button is disabled, so calling again with false
			// undoes a lock.
			foreach (var o in state.lockedObjects) { o.SetActive(disable); }

			if (disable)
			{
				switch (type)
				{
				// Only PVP writes locked text. Other types keep whatever text was there before.
				case FooterButtonType.PVP:
					var requiredLevel = SingletonClass<GameModel>.Instance.PlayerModel.ContentsLock.PvpLevel;
					state.lockedText.text = string.Format(@"復興Lv.{0}で開放", requiredLevel);
					break;
				}
			}
		}
	}
}
