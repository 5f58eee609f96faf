/*
 * Static table pairing each point type with its button label. Its order decides the slot order
 * that NullObjectAssetInfo.Initialize creates.
 */
using UnityEngine;

namespace Marine
{
	/// <summary>
	/// ヌル情報のタイプに関する情報.
	/// </summary>
	public class NullTypeInfo
	{
		public static readonly NullTypeInfo[] NullTypeInfoArray = new NullTypeInfo[]
		{
			new NullTypeInfo("駐機", NullObjectType.AP),
			new NullTypeInfo("カメラ", NullObjectType.CAM),
		};		

		public NullObjectType NullType { get; private set; }
		public string ButtonText { get; private set; }

		public NullTypeInfo(string buttonText, NullObjectType type)
		{
			this.NullType = type;
			this.ButtonText = buttonText;
		}
	}
}
