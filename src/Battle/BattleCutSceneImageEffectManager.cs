/*
 * Drives the cut-scene camera's bloom and motion-blur components, but only at the High spec. On
 * any other spec every public call returns without touching them. Both components are fetched from
 * the camera transform in Start.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using DG.Tweening;

namespace Marine.Battle {
	/// <summary>
	/// カットシーンでのみイメージエフェクトを掛けたいので掛けるやつ
	/// </summary>
	public class BattleCutSceneImageEffectManager : SingletonMonoBehaviour<BattleCutSceneImageEffectManager> {
		[SerializeField, Header("カットシーンのカメラ（イメージエフェクトがついているもの）")] private Transform mainCameraTr;
		private BloomOptimized bloomEffect;
		private MotionBlur motionBlur;

		private void Start() {
			this.bloomEffect = this.mainCameraTr.GetComponent<BloomOptimized>();
			this.motionBlur = this.mainCameraTr.GetComponent<MotionBlur>();
		}

		/// <summary>
		/// ブルーム開始→終了
		/// </summary>
		/// <param name="intensity">Intensity.</param>
		/// <param name="duration">Duration.</param>
		public void DoBloom( float intensity = 2f, float duration = 0.3f ) {
			if(GameManager.Instance.Spec != global::VELBEVEX.Spec.High )return;
			this.bloomEffect.enabled = true;
			this.bloomEffect.intensity = intensity;
			// Bloom starts at the given intensity and eases down to 0 over duration with InSine,
			// and then the component is disabled, so each call is a single flash.
			DOTween.To( () => { return this.bloomEffect.intensity; }
						, x => { this.bloomEffect.intensity = x; }
				, 0f, duration )
				   .SetEase( Ease.InSine )
				   .OnComplete( () => { this.bloomEffect.enabled = false; } );

		}

		/// <summary>
		/// モーションブラー適用開始
		/// </summary>
		public void StartMotionBlur() {
			if(GameManager.Instance.Spec != global::VELBEVEX.Spec.High )return;
			this.motionBlur.enabled = true;
		}

		/// <summary>
		/// モーションブラー適用終了
		/// </summary>
		public void StopBlur() {
			if(GameManager.Instance.Spec != global::VELBEVEX.Spec.High )return;
			this.motionBlur.enabled = false;
		}
	} //	class BattleCutSceneImageEffectManager
}
