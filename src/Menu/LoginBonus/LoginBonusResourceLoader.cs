/*
 * Declares an empty class with no fields or methods.
 */
using UniRx;
using UnityEngine;

namespace Marine.Menu.LoginBonus
{
	public class LoginBonusResourceLoader
	{
	}
}
