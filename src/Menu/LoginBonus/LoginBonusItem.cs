using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;
using UniRx;
using UniRx.Triggers;

namespace Marine.Menu.LoginBonus
{
	/// <summary>
	/// One day of a stamp card: the day, the reward and the stamp put on it once received.
	/// </summary>
	public class LoginBonusItem : MonoBehaviour
	{
		[SerializeField]
		private PresentIcon iconPrefab;
		[SerializeField]
		private Transform iconLayer;
		[SerializeField]
		private Text day;
		[SerializeField]
		private Text number;
		[SerializeField]
		private Image stamp;
		[SerializeField]
		private Animator stampAnime;

		/// <summary>
		/// isStamped shows the stamp at once, for days received before today. In the menu the
		/// icon opens the reward's details on a long press.
		/// </summary>
		public void OnInitialize(int day, ItemModel item, bool isStamped, bool isMenu)
		{
			this.day.text = string.Format(TextManager.Get(VELBEVEX.Text.LoginBonus.Days), day);

			var icon = Instantiate(iconPrefab, iconLayer, false);
			icon.Init(item, isMenu);
			// The quantity label shows only for item rewards, as on the cumulative panel.
			number.gameObject.SetActive(icon.IsItem);
			number.text = item.Quantity.ToString();

			stamp.enabled = isStamped;
		}

		/// <summary>
		/// The stamp is moved onto movable, the page's top layer, so it is drawn over the
		/// neighbouring days while it lands; onCompleted runs when the "Stamp" animation ends.
		/// </summary>
		public void PlayStamp(Transform movable, System.Action onCompleted)
		{
			stamp.enabled = true;
			stampAnime.transform.SetParent(movable, true);
			stampAnime.PlayAsObservable("Stamp").Subscribe(info =>
			{
				onCompleted();
			});
		}
	}
}
