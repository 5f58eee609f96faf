/*
 * At start, compares the screen's width-to-height ratio with 16:9; only on a wider screen does it
 * make the CanvasScaler match height and hand it to LetterBox.Disp.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine
{
	// Iphone X等の長い端末上下にSpriteをはみ出させて上下に黒帯を作る
	[DisallowMultipleComponent]
	[RequireComponent(typeof(CanvasScaler))]
	public class CanvasAspectFitter : MonoBehaviour
	{
		void Start()
		{
			//端末の実際のアスペクト
			var screenAspect = (Screen.width / (float)Screen.height);
			//理想のアスペクト
			var purposeAspect = (16 / 9f);

			//理想のアスペクトが実際のアスペクトより広い
			if (purposeAspect < screenAspect)
			{
				var scaler = GetComponent<CanvasScaler>();
				// A weight of 1.0 scales the canvas by height alone, so a wider screen gets extra
				// width beside the 16:9 layout.
				scaler.matchWidthOrHeight = 1.0f;
				LetterBox.Disp(scaler);
			}
		}
	}
}
