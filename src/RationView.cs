/*
 * Holds the ration screen's scroll area, release button and empty-list indicator, assigned in the
 * Inspector, and exposes them read-only to RationBasePresenter.
 */
using Marine.Menu.Fleet;
using UnityEngine;
using UnityEngine.UI;

namespace Marine
{
	namespace Menu
	{
		namespace Sally
		{
			namespace Ration
			{
				public class RationView : MonoBehaviour
				{
                    [SerializeField]
                    private ScrollRect scroll;

                    // レーションから外すボタン
                    [SerializeField]
                    private Button releaseButton;

                    // 表示できるものがない場合の表示
                    [SerializeField]
                    private NoValidItem noValidItem;

                    public ScrollRect Scroll { get { return scroll; } } 
                    public Button ReleaseButton { get { return releaseButton; } }  
                    public NoValidItem NoValidItem { get { return noValidItem; } }
				}
			}
		}
	}
}
