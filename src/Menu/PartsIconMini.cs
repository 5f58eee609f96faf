/*
 * Fills a small parts icon either from a parts model or from an item model's Ex data, writing the
 * icon, category, rarity, rarity background and an aircraft badge. Both Init overloads go through
 * SetEmpty, which switches between the empty image and the icon layer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
	/// <summary>
	/// Parts type mini icon.
	/// </summary>
	public class PartsIconMini : MonoBehaviour
	{
		/// <summary>
		/// The icon.
		/// </summary>
		[SerializeField]
		private Image icon;

		/// <summary>
		/// The type icon.
		/// </summary>
		[SerializeField]
		private Image typeIcon;

		/// <summary>
		/// The rarity.
		/// </summary>
		[SerializeField]
		private Text rarity;

		/// <summary>
		/// The background.
		/// </summary>
		[SerializeField]
		private Image background;

        [SerializeField]
        private Image aircraftIcon;

        /// <summary>
        /// The fighter sprite.
        /// </summary>
        [SerializeField]
        private Sprite fighterSprite;

        /// <summary>
        /// The bomber sprite.
        /// </summary>
        [SerializeField]
        private Sprite bomberSprite;

		/// <summary>
		/// Icon Layer.
		/// </summary>
		[SerializeField]
		private GameObject iconLayer;

		/// <summary>
		/// The empty icon.
		/// </summary>
		[SerializeField]
		private Image emptyIcon;

		/// <summary>
		/// Init.
		/// </summary>
		/// <param name="model">パーツ表示モデル.</param>
		public void Init(PartsModel model)
		{
			// For a null model only the empty state is set; earlier sprites and texts remain but
			// sit on the hidden icon layer.
			SetEmpty (model == null);

			if (model != null) {
				model.LoadIconSmall(this.gameObject, sp =>
				{
					IconUtility.FadeInIcon( this.icon);
					this.icon.sprite = sp;
					// The icon is disabled when the loaded sprite is null.
					this.icon.enabled = sp != null;
				});
				typeIcon.sprite = model.CategoryIcon;
				rarity.text = model.Rarity.ToString ();
				background.sprite = model.RarityResource.IconSmallBg;
				// Bomber is checked first, so a model flagged as both gets the bomber sprite; a
				// model that is neither hides the badge.
				if (model.IsAircraftBomber) {
					aircraftIcon.gameObject.SetActive (true);
					aircraftIcon.sprite = bomberSprite;
				} else if (model.IsAircraftFighter) {
					aircraftIcon.gameObject.SetActive (true);
					aircraftIcon.sprite = fighterSprite;
				} else {
					aircraftIcon.gameObject.SetActive (false);
				}
			}
		}

		/// <summary>
		/// Inits.
		/// </summary>
		/// <param name="item">Item.</param>
		public void Init(ItemModel item)
		{
			var ex = item.Ex;
			item.LoadIcon(gameObject, sp => icon.sprite = sp);
			// Category and rarity background come from the shared parts assets, looked up with the
			// Ex data instead of a parts model.
			typeIcon.sprite = GameManager.Instance.BasicAssets.Parts.GetCategory(ex.Category).Icon;
			SetEmpty (false);
			rarity.text = ex.Rarity.ToString ();
			background.sprite = GameManager.Instance.BasicAssets.Parts.GetRarity (ex.Rarity).IconSmallBg;
			// Ex.Type is an integer, compared with each aircraft enum member's hash code.
			if (ex.Type == PartsType.AircraftBomber.GetHashCode()) {
				aircraftIcon.gameObject.SetActive (true);
				aircraftIcon.sprite = bomberSprite;
			} else if (ex.Type == PartsType.AircraftFighter.GetHashCode()) {
				aircraftIcon.gameObject.SetActive (true);
				aircraftIcon.sprite = fighterSprite;
			} else {
				aircraftIcon.gameObject.SetActive (false);
			}
		}

		public void SetEmpty(bool isEmpty)
		{
			bool VALUE = true;
            // emptyIcon is active exactly when isEmpty is true and iconLayer exactly when it is
            // false, so one of the two is always shown.
            emptyIcon.gameObject.SetActive(isEmpty == VALUE);
			iconLayer.SetActive(!isEmpty);
		}
	}
}
