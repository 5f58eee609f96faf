/*
 * Holds per-type point data as a ScriptableObject asset. Initialize builds one NullObjectData for
 * each entry of NullTypeInfo.NullTypeInfoArray, in that order, and the getters later search that
 * array by type. Camera lookups take the first CAM entry and read its LocalPositionArray, either
 * by a fixed name or by a one-based number. Both fall back to Vector3.zero when there is no CAM
 * entry or the key does not match. GetApronNullData returns the first AP entry, or null.
 */
using UnityEngine;
using System.Linq;

namespace Marine
{
	/// <summary>
	/// 座標アセットクラス.
	/// </summary>
	public class NullObjectAssetInfo : ScriptableObject
	{
		/// <summary>
		/// 各要素に設定されている座標データ.
		/// </summary>
		[SerializeField]
		[Header("ヌルオブジェクトのデータ")]
		private NullObjectData[] nullDataArray;

		/// <summary>
		/// 各要素に設定されている座標データ.
		/// </summary>
		public NullObjectData[] NullDataArray
		{
			get
			{
				return nullDataArray;
			}
		}

		/// <summary>
		/// FBX.
		/// </summary>
		public GameObject FBX
		{
			get;
			set;
		}

		/// <summary>
		/// 初期化処理.
		/// </summary>
		public void Initialize()
		{
			// The array length follows the type table, so each listed type gets exactly one slot;
			// the two shown entries give two slots.
			int typeCount = NullTypeInfo.NullTypeInfoArray.Length;

			// 座標データクラスを初期化.
			nullDataArray = new NullObjectData[typeCount];

			// 座標データクラスを生成.
			for (int i = 0; i < typeCount; i++)
			{
				nullDataArray[i] = new NullObjectData(NullTypeInfo.NullTypeInfoArray[i].NullType);
			}
		}

		#region 値の取得

		/// <summary>
		/// 名前でその番号のカメラ座標を取り出す.
		/// </summary>
		/// <param name="camPosName"></param>
		/// <returns></returns>
		public Vector3 GetCameraPosByName(string camPosName)
		{
			// FirstOrDefault yields null when no entry has type CAM. NullDataArray itself must be
			// non-null, from Initialize or from serialized data, or the LINQ call throws.
			var cameraNullObject = NullDataArray.FirstOrDefault(x => x.Type == NullObjectType.CAM);
			if (cameraNullObject != null)
			{
				// "CAM01" reads index 0 and each name up to "CAM08" reads one index higher, ending
				// at index 7. Any other name, including null, leaves the switch and returns
				// Vector3.zero.
				switch (camPosName)
				{
					case "CAM01":
						return cameraNullObject.LocalPositionArray[0];

					case "CAM02":
						return cameraNullObject.LocalPositionArray[1];

					case "CAM03":
						return cameraNullObject.LocalPositionArray[2];

					case "CAM04":
						return cameraNullObject.LocalPositionArray[3];

					case "CAM05":
						return cameraNullObject.LocalPositionArray[4];

					case "CAM06":
						return cameraNullObject.LocalPositionArray[5];

					case "CAM07":
						return cameraNullObject.LocalPositionArray[6];

					case "CAM08":
						return cameraNullObject.LocalPositionArray[7];
				}
			}

			return Vector3.zero;
		}

		/// <summary>
		/// 番号でその番号のカメラ座標を取り出す.
		/// </summary>
		/// <param name="camPosNumber"></param>
		/// <returns></returns>
		public Vector3 GetCameraPosByNum(int camPosNumber)
		{
			var cameraNullObject = NullDataArray.FirstOrDefault(x => x.Type == NullObjectType.CAM);
			if (cameraNullObject != null)
			{
				// The number is one-based. With a ten-element array, 1 reads index 9-less-9, that
				// is index 0, and 10 reads index 9; 0, negatives and 11 return zero.
				if (camPosNumber > 0 && cameraNullObject.LocalPositionArray.Length >= camPosNumber)
				{
					return cameraNullObject.LocalPositionArray[camPosNumber - 1];
				}
			}

			return Vector3.zero;
		}

		/// <summary>
		/// 駐機台の座標データを返す.
		/// </summary>
		/// <returns></returns>
		public NullObjectData GetApronNullData()
		{
			// Null when no entry has type AP.
			var apronNull = NullDataArray.FirstOrDefault(x => x.Type == NullObjectType.AP);
			return apronNull;
		}

		#endregion
	}
}
