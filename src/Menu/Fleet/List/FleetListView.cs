/*
 * Holds the scroll area, the empty-list indicator and the owned/maximum count labels used by the
 * ship, crew and parts list presenters.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Marine.Menu.Fleet.List
{
	public class FleetListView :MonoBehaviour
	{
		[SerializeField]
		ScrollRect scroll;
		public ScrollRect Scroll
		{
			get{ return scroll; }
		}
		
		[SerializeField]
		Text ownedNum;	// 所持数
		
		[SerializeField]
		Text allOwnedNum; // 最大所持数
		
		[SerializeField]
		NoValidItem noValidItem;
		public NoValidItem NoValidItem
		{
			get{ return noValidItem; }
		}
		
		/// <summary>
		/// Writes both numbers as plain decimal text; for example, 12 and 100 appear as "12" and
		/// "100".
		/// </summary>
		public void SetItemNumber(int current, int max)
		{
			ownedNum.text = string.Format("{0}", current);
			allOwnedNum.text = string.Format("{0}", max);
		}
	}	
}
