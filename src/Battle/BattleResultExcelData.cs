/*
 * Stores battle result rows as a Unity asset. Each row holds an MVP ship index, two experience
 * amounts and a bool array, and SetData gives a deep copy of that array.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Marine.Battle
{
	public class BattleResultExcelData : ScriptableObject
	{
		public List<Param> param = new List<Param> ();
		
		[System.Serializable]
		public class Param
		{
			[SerializeField]
			private int mvpShipIndex = 0;
			[SerializeField]
			private int getExp = 0;
			[SerializeField]
			private int mvpExp = 0;
			/// <summary>
			/// Stays null until Unity deserializes it from the asset, the setter assigns it, or
			/// SetData assigns it.
			/// </summary>
			[SerializeField]
			private bool[] isQuotas = null;

			public int MvpShipIndex
			{
				set
				{
					this.mvpShipIndex = value;
				}
				get
				{
					return this.mvpShipIndex;
				}
			}
			public int GetExp
			{
				set
				{
					this.getExp = value;
				}
				get
				{
					return this.getExp;
				}
			}
			public int MvpExp
			{
				set
				{
					this.mvpExp = value;
				}
				get
				{
					return this.mvpExp;
				}
			}
			public bool[] IsQuotas
			{
				set
				{
					this.isQuotas = value;
				}
				get
				{
					return this.isQuotas;
				}
			}

			public virtual void SetData ( Param param )
			{
				this.mvpShipIndex = param.mvpShipIndex;
				this.getExp = param.getExp;
				this.mvpExp = param.mvpExp;
				
				// Allocates a new array so that later edits to either row's flags do not reach the
				// other; a null source array throws here.
				this.isQuotas = new bool[param.isQuotas.Length];
				param.isQuotas.CopyTo( this.isQuotas, 0);
			}
		}
	}
}
