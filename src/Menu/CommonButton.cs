/*
 * Wraps a Button found on the same object, fetched lazily and cached, and treats the last Image
 * among its direct children as a disabled overlay.
 */
using Unity.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace Marine.Menu
{
	public class CommonButton : MonoBehaviour
	{
		Button button = null;
		private Image disableLabel;

		public virtual bool Enable
		{
			// Enabled means the overlay is hidden; the object needs a child Image, or this throws.
			get { return !(disableLabel = disableLabel ?? this.gameObject.Children().OfComponent<Image>().LastOrDefault()).isActiveAndEnabled; }
			set { (disableLabel = disableLabel ?? this.gameObject.Children().OfComponent<Image>().LastOrDefault()).gameObject.SetActive(!value);}
		}

		public System.IObservable<Unit> OnClickAsObservable()
		{
			if(button == null)
			{
				button = this.GetComponent<Button>();
			}

			return button.OnClickAsObservableWithTime();
		}

		public Button Button()
		{
			if(button == null)
			{
				button = this.GetComponent<Button>();
			}

			return this.button;
		}
	}
}
