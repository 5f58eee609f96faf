/*
 * Shows one VIP rank row: the rank frame and number sprites, the rank's rewards in fixed icon
 * slots, and an optional highlight.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Marine.Menu.LoginBonus
{
	public class LoginBonusVIPItem : MonoBehaviour
	{
		[SerializeField]
		private Image rankNumber;
		[SerializeField]
		private Image rankIcon;
		[SerializeField]
		private ItemIcon[] Items;

		[SerializeField]
		private GameObject highLightImage;

		[SerializeField]
		private GameObject rank0TextArea;
		[SerializeField]
		private GameObject itemArea;

		[SerializeField]
		private NumberImageData numbers;
		[SerializeField]
		private VipFrameData frames;

		[SerializeField]
		private Popup.DetailItemPopupPresenter detailPopup;

		public void Initialize(LoginBonusVIPItemModel model, bool isMenu)
		{
			rankIcon.sprite = frames.GetSprite(model.IconId);
			rankNumber.sprite = numbers.GetSprite(model.Rank);

			// Rank 0 shows a text area in place of the rewards, but only when both areas are
			// assigned.
			if (rank0TextArea != null && itemArea != null)
			{
				rank0TextArea.SetActive(model.Rank == 0);
				itemArea.SetActive(!(model.Rank == 0));
			}
			// Slots beyond the reward count are hidden: with 3 slots and 2 rewards, slots 0 and 1
			// show. Rewards beyond the slot count are not shown.
			for (int i = 0; i < Items.Length; i++)
			{
				var icon = Items[i];
				icon.gameObject.SetActive(i < model.BonusList.Length);
				if (i < model.BonusList.Length)
				{
					// item is declared inside the loop, so each long-press handler keeps its own
					// reward.
					var item = model.BonusList[i];
					icon.Init(item);
					icon.SetQuantity(item.Quantity);
					if(isMenu){
						icon.Button.OnLongPressAsObservable ().Subscribe (_ => {
							Popup.DetailItemPopupPresenter.Show (detailPopup, item);
						});
					}
				}
			}
		}

		public void SetHighLight(bool isHighLight)
		{
			// The highlight is optional, and rows without one ignore the call.
			if (highLightImage != null)
			{
				highLightImage.SetActive(isHighLight);
			}
		}
	}
}
