/*
 * Gives the RawImage on the same object its own copy of maskMaterial, passing the target Image's
 * sprite texture as _MaskTex together with the offset, alpha and width settings. Afterwards only
 * mainAlpha is sent again, on frames where it changed.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace UnityEngine.UI
{
public class TextureMaskMaterial : MonoBehaviour
	{
		[SerializeField]
		private Image targetImage = null;

		// RawImage用のMaterial
		[SerializeField]
		private Material maskMaterial = null;
		[SerializeField, Range(0.0f,1.0f)]
		private float mainXOffset = 0.0f;
		[SerializeField, Range(0.0f,1.0f)]
		private float mainAlpha = 0.7f;
		[SerializeField, Range(0.0f,1.0f)]
		private float mainXWidth = 1.0f;

		void Start ()
		{
			var rawImage = GetComponent<RawImage>();
			var mat = Instantiate(maskMaterial);
			mat.SetTexture("_MaskTex", targetImage.sprite.texture);
			mat.SetFloat("_MainAlpha", mainAlpha);
			mat.SetFloat("_MainXOffset", mainXOffset);
			mat.SetFloat("_MainXWidth", mainXWidth);
			rawImage.material = mat;

			// Keyed on mainAlpha, the filter lets the first frame through and then only frames
			// after the alpha value changes.
			this.UpdateAsObservable().DistinctUntilChanged(x => mainAlpha)
				.Subscribe(x =>
			{
				rawImage.material.SetFloat("_MainAlpha", mainAlpha);
			});
		}
	}
}
