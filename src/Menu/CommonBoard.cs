/*
 * Shows a board panel with a background and plays a named open or close animation on it, calling
 * back when the board animation reports completion and hiding the panel after a close. SetCamera
 * retargets the panel's canvases to a given UI camera.
 */
using System.Linq;
using Unity.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx.Triggers;
using UniRx;

namespace Marine.Menu {
    public class CommonBoard : MonoBehaviour {

		[SerializeField] private Animator boardAnime;
		[SerializeField] private Animator bgAnime;
		[SerializeField] private RawImage bgImage;

		[SerializeField] private Transform scaler;
		public Transform Scaler => scaler;

		[SerializeField] private Texture2D noImageTexture;

		public void PlayAnimation(BoardAnimeType animeType, Texture2D bgTexture, CompletedDelegate completedEvent = null)
		{
			if(null != bgTexture)
			{
				this.bgImage.texture = bgTexture;
				this.bgImage.transform.localScale = Vector3.one;
			}else if(null != MenuManager.Instance && null != MenuManager.Instance.BoardTexture)
			{
				this.bgImage.texture = MenuManager.Instance.BoardTexture;
				// Stretches the shared board texture for a 16:9 source: on a 2400x1080 screen the
				// x scale is 1.7777778 / 2.222 = 0.8.
				this.bgImage.transform.localScale = new Vector3(1.7777778f/((float)Screen.width/(float)Screen.height), 1, 1);
			} else {
				this.bgImage.texture = this.noImageTexture;
				this.bgImage.transform.localScale = Vector3.one;
			}
			this.gameObject.SetActive(true);

			// Waits for the first frame the board Animator is initialized, then plays the state
			// named after the enum value on both animators.
			this.UpdateAsObservable()
			.Where(_ => boardAnime.isInitialized)
			.Take(1)
			.Subscribe(_ => {
				bgAnime.Play(animeType.ToString());
				boardAnime.PlayAsObservable(animeType.ToString())
				.Subscribe(info =>{
					if(null != completedEvent)
					{
						completedEvent.Invoke();
					}
					if(animeType == BoardAnimeType.Close)
					{
						this.gameObject.SetActive(false);
					}
				});
			});
		}

		public void SetCamera(Camera uiCamera)
		{
			var canvases = this.gameObject.Descendants().OfComponent<Canvas>().ToArray();
			foreach(var canvas in canvases)
			{
				if(canvas.worldCamera != null && canvas.worldCamera.orthographic)
				{
					canvas.worldCamera = uiCamera;
				}
			}
		}
    }
}
