/*
 * Bundles one country's display name with its flag sprites for the different places they appear;
 * each value is set in the inspector and exposed read-only.
 */
using UnityEngine;

namespace Marine
{
	/// <summary>
	/// 国別リソースまとめたやつ
	/// </summary>
	[CreateAssetMenu(menuName = "ScriptableObject/BasicAssets/CountryResource")]
	public class CountryResource : ScriptableObject, IResourceCreater
	{
		[SerializeField] private string countryName;
		public string Name { get { return countryName; } }

		[SerializeField] private FlagImage shipFlag;
		public FlagImage ShipFlag { get { return shipFlag; } }

		[SerializeField] private FlagImage crewpartsFlag;
		public FlagImage CrewPartsFlag { get { return crewpartsFlag; } }

		[SerializeField] private Sprite filterFlag;
		public Sprite FilterFlag { get { return filterFlag; } }

		[SerializeField] private Sprite tabFlag;
		public Sprite TabFlag { get { return tabFlag; } }

		[SerializeField] private Sprite detailFlag;
		public Sprite DetailFlag { get { return detailFlag; } }

		/// <summary>
		/// Pairs a middle and a large sprite of the same flag, used separately for ships and for
		/// crew and parts.
		/// </summary>
		[System.Serializable]
		public struct FlagImage
		{
			public Sprite Middle;
			public Sprite Large;
		}
	}
}
