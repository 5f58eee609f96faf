/*
 * Subscribes to its Button's clicks, and on each one asks MenuManager to change to the "Vip" scene
 * with a Loading transition.
 */
using UniRx;


using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
	[RequireComponent(typeof(Button))]
	public class VipButtonController : MonoBehaviour
	{
		// Use this for initialization
		void Start()
		{
			var button = GetComponent<Button>();
			button.OnClickAsObservableWithFrame(60).Subscribe(x =>
			{
				SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("Vip", null, null, false, TransitionType.Loading);
			});
		}
	}
}
