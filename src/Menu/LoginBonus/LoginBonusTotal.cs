/*
 * Shows one cumulative login bonus: total login days, a reward icon, the days needed, and a stamp
 * played on demand. Initialize chooses the current or next reward from the model. In the menu, a
 * long press opens a detail popup for the reward's type.
 */
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;
using UniRx;
using UniRx.Triggers;

namespace Marine.Menu.LoginBonus
{
	public class LoginBonusTotal : MonoBehaviour
	{
		[SerializeField]
		private Button button;
		[SerializeField]
		private PresentIcon iconPrefab;
		[SerializeField]
		private Transform iconLayer;
		[SerializeField]
		private Text number;
		[SerializeField]
		private Text totalLogin;
		[SerializeField]
		private Text nextBonus;
		[SerializeField]
		private Image stamp;
		[SerializeField]
		private Animator stampAnime;

		[SerializeField]
		private Popup.DetailItemPopupPresenter itemDetailPrefab;
		[SerializeField]
		private Popup.DetailShipPopupPresenter shipDetailPrefab;
		[SerializeField]
		private Popup.DetailCrewPopupPresenter crewDetailPrefab;
		[SerializeField]
		private Popup.DetailPartsPopupPresenter partsDetailPrefab;

		public void Initialize(LoginBonusTotalModel model, bool current, bool isMenu)
		{
			// The total days text is the same for the current and next display; only the reward
			// and its day count differ.
			totalLogin.text = string.Format(TextManager.Get(VELBEVEX.Text.LoginBonus.Days), model.TotalLoginDays);
			var item = current ? model.Item : model.NextItem;
			var days = current ? model.GetBonusDays : model.NextBonusDays;

			// Each call adds a new icon under iconLayer.
			var icon = Instantiate(iconPrefab, iconLayer, false);
			icon.Init(item, false);
			// The quantity is shown only for rewards that are items.
			number.gameObject.SetActive(item.IsItem);
			number.text = item.Quantity.ToString();

			nextBonus.text = string.Format(TextManager.Get(VELBEVEX.Text.LoginBonus.Days), days);

			// The stamp stays hidden until PlayStamp reveals it and plays its animation.
			stamp.enabled = false;

			if (isMenu) {
				button.OnLongPressAsObservable ().Subscribe (_ => {
					// Ships, crew and parts each get their own detail popup, and any other type
					// uses the item popup.
					switch ((ItemType)item.Type) {
					case ItemType.Ship:
						Popup.DetailShipPopupPresenter.Show (shipDetailPrefab, item.ship);
						break;
					case ItemType.Crew:
						Popup.DetailCrewPopupPresenter.Show (crewDetailPrefab, item.crew);
						break;
					case ItemType.Parts:
						Popup.DetailPartsPopupPresenter.Show (partsDetailPrefab, item.parts);
						break;
					default:
						Popup.DetailItemPopupPresenter.Show (itemDetailPrefab, item);
						break;
					}
				});
			}
		}

		public void PlayStamp(System.Action onCompleted)
		{
			stamp.enabled = true;
			stampAnime.PlayAsObservable("Stamp").Subscribe(info =>
			{
				onCompleted();
			});
		}
	}
}
