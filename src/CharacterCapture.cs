/*
 * Draws a main sprite, plus an optional face sprite, into a caller-supplied RenderTexture by
 * rendering a dedicated camera once, then hands that texture to a callback.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

namespace Marine
{
	public class CharacterCapture : MonoBehaviour
	{
		[SerializeField]
		private Camera     renderCamera;

		[SerializeField]
		private Image      main;

		[SerializeField]
		private Image      face;

		public void Render(RenderTexture rt, Sprite main, Sprite face, Vector2 facePos, Action<RenderTexture> onCompleted)
		{
			this.main.sprite = main;

			if (face != null)
			{
				this.face.sprite = face;
				this.face.SetNativeSize();
				this.face.GetComponent<RectTransform>().anchoredPosition = facePos;
				this.face.color = Color.white;
			}
			else
			{
				// A null face is hidden by making it transparent; the previous face sprite stays
				// assigned.
				this.face.color = Color.clear;
			}

			renderCamera.enabled = true;

			renderCamera.targetTexture = rt;
			renderCamera.Render();

			// The camera stays disabled between captures, so it draws only on this explicit Render
			// call.
			renderCamera.enabled = false;

			onCompleted(rt);
		}
	}
}
