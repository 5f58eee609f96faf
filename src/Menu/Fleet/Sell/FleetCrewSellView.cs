/*
 * Holds the crew sell screen's UI references: the OK button, the list scroll, the parent for the
 * small icons, the owned and limit counts and the worker total. The presenter reads the references
 * through properties and writes text through the setters.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Fleet.Sell
{
	public class FleetCrewSellView : MonoBehaviour
	{
		[SerializeField]
		private CommonButton okButton = null;

		[SerializeField]
		private ScrollRect scroll = null;

		[SerializeField]
		private RectTransform iconSmallBase = null;

		[SerializeField]
		private Text ownedNum = null;

		[SerializeField]
		private Text allOwnedNum = null;

		[SerializeField]
		private Text factoryWorker = null;

		[SerializeField]
		private NoValidItem noValidItem = null;

		/// <summary>
		/// Last value given to SetFactoryWorker, so GetFactoryWorker returns 0 until the first
		/// call.
		/// </summary>
		private int factoryNo;

		public CommonButton OkButton
		{
			get
			{
				return okButton;
			}
		}

		public ScrollRect Scroll
		{
			get
			{
				return scroll;
			}
		}

		public RectTransform IconSmallBase
		{
			get
			{
				return iconSmallBase;
			}
		}

		public NoValidItem NoValidItem
		{
			get
			{
				return noValidItem;
			}
		}

		/// <summary>
		/// current is the number of listed crews and max is the limit; both are written as plain
		/// integers.
		/// </summary>
		public void SetItemNumber(int current, int max)
		{
			ownedNum.text = string.Format("{0}", current);
			allOwnedNum.text = string.Format("{0}", max);
		}

		public void SetFactoryWorker(int no)
		{
			this.factoryNo = no;
			factoryWorker.text = string.Format("{0}", no);
		}

		public int GetFactoryWorker()
		{
			return factoryNo;
		}
	}
}
