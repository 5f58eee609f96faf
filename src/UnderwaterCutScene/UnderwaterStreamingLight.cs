/*
 * Exposes an Animator set in the Inspector through a read-only property for other components to
 * use.
 */
using UnityEngine;

namespace Marine.UnderwaterCutScene
{
	/// <summary>
	/// 水中に差し込む光（Animatorの制御のみ）
	/// </summary>
	public class UnderwaterStreamingLight : MonoBehaviour
	{
		[SerializeField]
		Animator animator;

		public Animator Animator { get { return animator; } }
	}
}
