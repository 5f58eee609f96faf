/*
 * Holds the serialized dock presenters in page order; FactoryDockPresenterBase uses each one's
 * array index as its position on the page.
 */
namespace Marine.Menu.Factory
{
	using UnityEngine;
	using UnityEngine.UI;

    /// <summary>
    /// 工廠のドック一覧を表示するクラス
    /// </summary>
    public class FactoryDockView : MonoBehaviour
    {
		[SerializeField]
		FactoryDockItemPresenter[] docks;
		public FactoryDockItemPresenter[] Docks
		{
			get { return docks; }
		}
	}
}
