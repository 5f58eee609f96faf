/*
 * Forwards base and added status data unchanged to its assigned BasicParametersView for display.
 */
using UnityEngine;

namespace Marine.Menu
{
	public class BasicParametersPresenter : MonoBehaviour
	{
		[SerializeField] private BasicParametersView view;

		public void SetData(StatusModel model)
		{
			view.SetData(model);
		}
		
		public void SetAddData(StatusModel model)
		{
			view.SetAddData(model);
		}
	
	}
}
