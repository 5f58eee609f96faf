/*
 * Uses the base presenter's behaviour unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Sally.Formation
{
	public class FormationPresenter : FormationBasePresenter
	{
	}
}
