/*
 * Passes a footer-change notification on to the assigned ChangeEvent handler.
 */
using System;
using UnityEngine;

namespace Marine.Menu.Home
{
	public class ChangeEventListener : MonoBehaviour
	{
		/// <summary>
		/// Starts as an empty delegate, so calling it with no handler does nothing. Setting it to
		/// null makes OnChangeFooter throw.
		/// </summary>
		public Action ChangeEvent = delegate()
		{
		};

		private void OnChangeFooter()
		{
			this.ChangeEvent();
		}
	}
}
