/*
 * Fills the left page of the crew detail screen from a CollectionCrewModel: name, icon, country,
 * position icon and rarity stars.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;


namespace Marine.Menu.Collection.CrewDetail
{
	public class CollectionCrewLeftPageView : MonoBehaviour
	{
		[SerializeField] private List<CountryData> countryData;

		[SerializeField] private Text crewName;
		[SerializeField] private Image crewIcon;
		[SerializeField] private Image countryIcon;
		[SerializeField] private Image crewTypeIcon;
		[SerializeField] private Image[] stars;
		/// <summary>
		/// 初期化処理
		/// </summary>
		public void OnInitialize()
		{
		}
		public void SetData(CollectionCrewModel collectionModel)
		{
			// Wrapped in a CrewModel to use its icon loading and its PositionIcon.
			var model = new CrewModel(collectionModel);

			crewName.text = collectionModel.Name;
			model.LoadIconMiddle(gameObject, (sp) =>
			 {
				 crewIcon.sprite = sp;
				 // Runs once the icon has loaded; a crew the player does not own is tinted as a
				 // translucent black silhouette.
				 if (collectionModel.IsPossession)
				 {
					 crewIcon.color = Color.white;
				 }
				 else
				 {
					 crewIcon.color = new Color(0, 0, 0, 0.52156862745f);
				 }
			 });
			// First throws if no entry matches CountryId, so countryData must contain every
			// country id that can appear.
			countryIcon.sprite = countryData.First(data => data.id == collectionModel.CountryId).sprite;
			crewTypeIcon.sprite = model.PositionIcon;

			for (int i = 0; i < stars.Length; i++)
			{
				// Turns on the first Rarity stars; for example, Rarity 3 with five stars turns on
				// indexes 0 to 2.
				stars[i].gameObject.SetActive((i < collectionModel.Rarity));
			}
		}
	}
}
