using UnityEngine;

namespace Marine.Menu
{
	/// <summary>
	/// Icon small base.
	/// </summary>
	public abstract class IconSmallBase : MonoBehaviour
	{
		/// <summary>
		/// Gets the base view.
		/// </summary>
		protected abstract IconSmallBaseView BaseView { get; }

		/// <summary>
		/// Sets the text effect.
		/// </summary>
		public void SetEffectText(bool enable, string text = null)
		{
			// Subclasses supply the view through BaseView, which must not be null when these are
			// called.
			BaseView.SetEffectText(enable, text);
		}

		public void SetEnable(bool enable)
		{
			BaseView.SetEnable(enable);
		}
	}
}
