using UnityEngine;

namespace Marine
{
	/// <summary>
	/// 座標データクラス.
	/// </summary>
	[System.Serializable]
	public class NullObjectData
	{
		/// <summary>
		/// 最大設定可能数.
		/// </summary>
		public const int MaxNullCount = 10;

		/// <summary>
		/// 座標データの種類.
		/// </summary>
		[SerializeField]
		private NullObjectType type;

		/// <summary>
		/// 座標データの存在フラグ.
		/// </summary>
		[SerializeField]
		private bool[] isExist = new bool[MaxNullCount];

		/// <summary>
		/// 座標の配列.
		/// </summary>
		[SerializeField]
		private Vector3[] nullLocalPositionArray = new Vector3[MaxNullCount];

		/// <summary>
		/// 回転の配列.
		/// </summary>
		[SerializeField]
		private Vector3[] eulerAnglesArray = new Vector3[MaxNullCount];

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="type"></param>
		public NullObjectData(NullObjectType type)
		{
			this.type = type;
		}

		/// <summary>
		/// 座標データの種類.
		/// </summary>
		public NullObjectType Type
		{
			get
			{
				return type;
			}
		}

		/// <summary>
		/// 座標データの存在フラグ.
		/// </summary>
		public bool[] IsExist
		{
			get
			{
				return isExist;
			}
		}

		/// <summary>
		/// 座標配列.
		/// </summary>
		public Vector3[] LocalPositionArray
		{
			get
			{
				return nullLocalPositionArray;
			}
		}

		/// <summary>
		/// 回転を入れるVector3の配列.
		/// </summary>
		public Vector3[] EulerAnglesArray
		{
			get
			{
				return eulerAnglesArray;
			}
		}

		/// <summary>
		/// 同じヌル情報を複製する.
		/// </summary>
		/// <returns></returns>
		public NullObjectData Clone()
		{
			// Copies each array element into new arrays, so edits to the clone leave the source
			// unchanged.
			NullObjectData newData = new NullObjectData(type);
			for (int i = 0; i < MaxNullCount; i++)
			{
				newData.IsExist[i] = IsExist[i];
				newData.LocalPositionArray[i] = LocalPositionArray[i];
				newData.eulerAnglesArray[i] = eulerAnglesArray[i];
			}

			return newData;
		}
	}
}
