/*
 * Writes a status model's values, taken in ToArray order, into matching text slots, with a
 * separate slot row for bonus values.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
	public class BasicParametersView : MonoBehaviour
	{
		[SerializeField]
		[Header("0.HP, 1.FirePower, 2.Torpedo, 3.Armor, 4.Speed, 5.Accuracy, (op).Total")]
		private Text[] parameters;
		[SerializeField] private Text[] addParameters;
		[SerializeField] private Text optionalParameter;

		public void SetData(StatusModel model)
		{
			var datas = model.ToArray();

			// The model's array must hold at least as many values as there are slots.
			for (int i = 0; i < parameters.Length; i++)
			{
				parameters[i].text = datas[i].ToString();
			}
		}

		public void SetAddData(StatusModel model)
		{
			var datas = model.ToArray();

			for (int i = 0; i < addParameters.Length; i++)
			{
				// A bonus of 5 shows as (5).
				addParameters[i].text = string.Format("({0})", datas[i]);
			}
		}

		public void SetOptionalParameter(int param)
		{
			if (optionalParameter != null)
			{
				optionalParameter.text = param.ToString();
			}
		}
	}
}
