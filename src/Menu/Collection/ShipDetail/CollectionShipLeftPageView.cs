/*
 * Fills the left half of the ship detail page: name, icon, country, type, rarity stars, class,
 * deploy counts, and a level line that flips between initial and maximum status. SetData runs once
 * per ship shown. SwitchStatus runs after it and again on each press of the status toggle, and it
 * also labels the toggle with the opposite state. The model and toggle buttons are exposed so the
 * presenter can subscribe to them.
 */
namespace Marine.Menu.Collection.ShipDetail
{
	using VELBEVEX.Text;
	using System.Collections.Generic;
	using System.Linq;
	using UniRx;
	using UnityEngine;
	using UnityEngine.UI;

	public class CollectionShipLeftPageView : MonoBehaviour 
	{
		[SerializeField]
		private List<CountryData> countryData;

		[SerializeField]
		private Text shipName;
		[SerializeField]
		private Image shipIcon;
		[SerializeField]
		private Image countryIcon;
		[SerializeField]
		private Button modelButton;

		[SerializeField]
		private Image shipTypeIcon;

		[SerializeField]
		private Image[] stars;
		[SerializeField]
		private Sprite starSprite;
		[SerializeField]
		private Sprite starBlankSprite;

		[SerializeField]
		private Text shipLevel;
		[SerializeField]
		private Image[] overLimit;

		[SerializeField]
		private Text shipClass;
		[SerializeField]
		private Image ownWork;

		[SerializeField]
		private Text crewDeploy;
		[SerializeField]
		private Text partsDeploy;

		[SerializeField]
		private Button changeStatusButton;
		[SerializeField]
		private Text changeStatusText;

        public Button ModelButton
        {
            get
            {
                return this.modelButton;
            }
        }

        public Button ChangeStatusButton
        {
            get
            {
                return this.changeStatusButton;
            }
        }

        public void OnInitialize()
        {
        }

		public void SetData(CollectionShipModel collectionModel)
		{
			var shipModel = new ShipModel(collectionModel);

			this.shipName.text = collectionModel.Name;

			// 艦船アイコンをロード
			shipModel.LoadIconMiddle(this.gameObject, sp =>
			{
				this.shipIcon.sprite = sp;

				// 解放済みであることを確認したら色変更
				if (collectionModel.IsPossession)
				{
					this.shipIcon.color = Color.white;
				}
				else
				{
					// An unowned ship is drawn as a translucent black silhouette, with alpha
					// 133/255, about 52 percent.
					this.shipIcon.color = new Color(0, 0, 0, 133f / 255f);
				}
			});

			// 国アイコンを検索して設定
			this.countryIcon.sprite = this.countryData.First(data => data.id == collectionModel.CountryId).sprite;

			// 解放済みであることを確認したらモデルボタンを表示する
			this.modelButton.gameObject.SetActive(collectionModel.IsPossession);

			// 艦船タイプアイコン
			this.shipTypeIcon.sprite = shipModel.CategoryIconLarge;

			// 星アイコン
			for (var i = 0; i < this.stars.Length; i++)
			{
				// Example: Rarity 3 and MaxRarity 5 with six star images shows three filled stars
				// and two blank ones, and hides the sixth.
				this.stars[i].sprite = i < collectionModel.Rarity ? this.starSprite : this.starBlankSprite;
				this.stars[i].gameObject.SetActive(i < collectionModel.MaxRarity);
			}

			this.shipClass.text = shipModel.ShipTypeName;
			this.ownWork.gameObject.SetActive(shipModel.IsOwnWork);

			// 艦隊配備数
			this.crewDeploy.text = string.Format(TextManager.Get(Collection.CrewDeployNum), collectionModel.CrewSlot);
			this.partsDeploy.text = string.Format(TextManager.Get(Collection.PartsDeployNum), collectionModel.PartsSlot);
		}

		/// <summary>
		/// Maxのステータスの時の表示を変更する
		/// </summary>
		public void SwitchStatus(CollectionShipModel model, bool max = false)
		{
			if (!max)
			{
				// The initial state always reads level 1 and shows every over-limit image; the max
				// branch hides them all.
				this.shipLevel.text = "Lv.1";
				foreach (var img in this.overLimit)
				{
					img.gameObject.SetActive(true);
				}
				this.changeStatusText.text = TextManager.Get(Collection.MaxStatus);
			}
			else
			{
				// レベル上限を検索
				this.shipLevel.text = "Lv." + GameModel.Instance.MasterModel.ShipRarityMasterModelList[model.Rarity].LimitLevel;
				foreach (var img in this.overLimit)
				{
					img.gameObject.SetActive(false);
				}
				this.changeStatusText.text = TextManager.Get(Collection.InitialStatus);
			}
		}
	}
}
