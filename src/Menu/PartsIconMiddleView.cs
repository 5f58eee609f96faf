using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
	public class PartsIconMiddleView: IconMiddleBaseView
	{
		/// <summary>
		/// The type name.
		/// </summary>
		[SerializeField]
		private Text typeName;

		/// <summary>
		/// Sets the type name.
		/// </summary>
		public void SetTypeName(string type)
		{
			// Shows the parts type name set by PartsIconMiddle.Init.
			typeName.text = type;
		}
	}
}
