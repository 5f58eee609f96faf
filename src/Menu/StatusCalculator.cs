/*
 * Declares an empty StatusCalculator class with only a parameterless constructor.
 */
using UnityEngine;

namespace Marine.Menu
{
	public class StatusCalculator
	{
		public StatusCalculator()
		{
		}
	}
}
