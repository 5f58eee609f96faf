/*
 * On scene start, fades the transition out without a callback, then lets the serialized presenter
 * set up the loading screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using VELBEVEX.AssetBundle;
using UniRx;
using UniRx.Triggers;
using VELBEVEX.Sound;

namespace Marine
{
    public class LoadingManager : MonoBehaviour 
	{
		#region SerializeField

		[SerializeField]
		private LoadingPresenter presenter;

		#endregion

		void Start () 
		{ 
			TransitionManager.FadeOut (null);

			presenter.OnInitialize ();
		}
	}
}
