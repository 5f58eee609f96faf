using UnityEngine;

namespace Marine.Menu
{
	/// <summary>
	/// Parts icon large view.
	/// </summary>
	public class PartsIconLargeView : IconLargeBaseView
	{
	}
}
