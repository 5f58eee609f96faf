/*
 * Resizes a RectTransform as a fraction of the size it had at Awake, on width, height or both.
 * Each setter clamps its fractions to 0–1: on a bar 200 wide, 1.5 gives 200 and -0.2 gives 0.
 */
using UnityEngine;

namespace Marine
{
	public class ScaleBar : MonoBehaviour
	{
		RectTransform rect;
		float initWidht = 0.0f;
		float initHeight = 0.0f;

		void Awake()
		{
			rect = GetComponent<RectTransform>();
			initWidht = rect.sizeDelta.x;
			initHeight = rect.sizeDelta.y;
		}

		public void SetScaleWidth(float scale)
		{
			if(scale > 1.0f)
			{
				scale = 1.0f;
			} 
			if(scale < 0.0f)
			{
				scale = 0.0f;
			}
			// The height is reset to its initial value, undoing any earlier SetScaleHeight or
			// SetScaleBoth height change.
			rect.sizeDelta = new Vector2(initWidht * scale, initHeight);
		}

		public void SetScaleHeight(float scale)
		{
			if (scale > 1.0f)
			{
				scale = 1.0f;
			}
			if (scale < 0.0f)
			{
				scale = 0.0f;
			}
			// Likewise the width returns to its initial value here.
			rect.sizeDelta = new Vector2(initWidht, initHeight * scale);
		}

		public void SetScaleBoth(float widthScale, float heightScale)
		{
			if (widthScale > 1.0f)
			{
				widthScale = 1.0f;
			}
			if (widthScale < 0.0f)
			{
				widthScale = 0.0f;
			}
			if (heightScale > 1.0f)
			{
				heightScale = 1.0f;
			}
			if (heightScale < 0.0f)
			{
				heightScale = 0.0f;
			}
			rect.sizeDelta = new Vector2(initWidht * widthScale, initHeight * heightScale);
		}
	}
}
