/*
 * Describes one formation for display: its master id, name, description and two icon sprites, all
 * set in the inspector and exposed read-only.
 */
using UnityEngine;

namespace Marine
{
	/// <summary>
	/// 陣形リソースまとめたやつ
	/// </summary>
	[CreateAssetMenu(menuName = "ScriptableObject/BasicAssets/FormationResource")]
	public class FormationResource : ScriptableObject, IResourceCreater
	{
		/// <summary>
		/// Stored independently of the asset's place in BasicAssets' array, which GetFormation
		/// indexes by.
		/// </summary>
		[SerializeField] private int masterId;
		public int MasterId { get { return masterId; } }
		[SerializeField] private string formationName;
		public string FormationName { get { return this.formationName; } }
		[SerializeField] private string description;
		public string Description { get { return this.description; } }
		[SerializeField] private Sprite iconSmall;
		public Sprite IconSmall { get { return this.iconSmall; } }
		[SerializeField] private Sprite iconTab;
		public Sprite IconTab { get { return this.iconTab; } }
	}
}
