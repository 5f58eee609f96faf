/*
 * Pairs a grade's name with its icon; the backing fields are public, so the properties are not the
 * only access.
 */
using UnityEngine;

namespace Marine
{
	/// <summary>
	/// 階級リソースまとめたやつ
	/// </summary>
	[CreateAssetMenu(menuName = "ScriptableObject/BasicAssets/GradeResource")]
	public class GradeResource : ScriptableObject, IResourceCreater
	{
		[SerializeField] public string gradeName;
		public string Name { get { return gradeName; } }
		[SerializeField] public Sprite icon;
		public Sprite Icon { get { return icon; } }
	}
}
