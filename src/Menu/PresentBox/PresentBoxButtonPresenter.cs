/*
 * Wraps one present row, passing a present or history model to the view and exposing the row's
 * button.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using VELBEVEX.Text;

namespace Marine.Menu.PresentBox
{
	public class PresentBoxButtonPresenter : MonoBehaviour
	{
		[SerializeField] private PresentBoxButtonView view;

		public Button Button
		{
			get
			{
				return view.Button;
			}
		}

		/// <summary>
		/// Only the present overload sets this, so history rows leave it unchanged.
		/// </summary>
		public PresentModel Model { get; private set; }

		public void Init(PresentModel model)
		{
			this.Model = model;
			view.OnInit(model);
		}

		public void Init(PresentHistoryModel model)
		{
			view.OnInit(model);
		}
	}
}
