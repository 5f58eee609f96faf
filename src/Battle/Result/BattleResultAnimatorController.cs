/*
 * Gives other components hooks into a result animation through four public Action fields. Each
 * private method runs its matching action only if one has been assigned, so a hook that is left
 * unset does nothing.
 */
using System;
using UnityEngine;

namespace Marine.Battle.Result
{
	public class BattleResultAnimatorController : MonoBehaviour
	{
		/// <summary>
		/// Any component holding a reference can assign these fields, and assigning one replaces
		/// the previous action.
		/// </summary>
		public Action ShowStarAction;
		public Action ShineStarAction;
		public Action ShowRankAction;
		public Action ShowItemAction;
		// Use this for initialization
		void Start()
		{

		}

		// がんばりを表示
		void ShowStar()
		{
			// The null check stops an unset hook from throwing NullReferenceException.
			if (this.ShowStarAction != null)
			{
				this.ShowStarAction.Invoke();
			}
		}

		// がんばりの光る部分
		void ShineStar()
		{
			if (this.ShineStarAction != null)
			{
				this.ShineStarAction.Invoke();
			}
		}

		// ランク演出の表示
		void ShowRankParticle()
		{
			if (this.ShowRankAction != null)
			{
				this.ShowRankAction.Invoke();
			}
		}
		/// <summary>
		/// Same pattern as the methods above, for the item hook.
		/// </summary>
		void ShowItem()
		{
			if (this.ShowItemAction != null)
			{
				this.ShowItemAction.Invoke();
			}
		}


		public void ShowEnd()
		{

		}



	}
}
