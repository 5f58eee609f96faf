/*
 * Holds rows that map an integer id to a mesh id string and a texture id string, grouped into
 * named sheets inside a Unity asset. Unity serializes the private fields of each row, and SetData
 * copies one row into another.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Marine.AssetBundle.Excel
{
	public class ShipImageIdExcel : ScriptableObject
	{
		public List<Sheet> sheets = new List<Sheet> ();
		
		[System.Serializable]
		public class Sheet
		{
			public string name = string.Empty;
			public List<Param> list = new List<Param>();
		}

		[System.Serializable]
		public class Param
		{
			[SerializeField]
			private int id = 0;
			[SerializeField]
			private string meshId;
			[SerializeField]
			private string textureId;

			public int Id {
				get {
					return this.id;
				}
				set {
					this.id = value;
				}
			}

			public string MeshId {
				get {
					return this.meshId;
				}
				set {
					this.meshId = value;
				}
			}

			public string TextureId {
				get {
					return this.textureId;
				}
				set {
					this.textureId = value;
				}
			}
		
			/// <summary>
			/// Reads the source's private fields directly, which C# allows between instances of the
			/// same class.
			/// </summary>
			public virtual void SetData (Param param)
			{
				this.id = param.id;
				this.meshId = param.meshId;
				this.textureId = param.textureId;
			}
		}
	}
}
