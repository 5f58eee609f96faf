using VELBEVEX.Text;
using UniRx;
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
                // こっちはSallyRationで表示する
				public class RationPresenter : RationBasePresenter
				{
				}
			}
		}
	}
}
