/*
 * ScriptableObject listing, for one ship model name, the albedo and specular textures belonging to
 * each named material. Each entry is a serializable TextureInfo stored in materialArray, and
 * callers read the name and the array through read-only properties.
 */
using System;
using Marine.Tools;
using UnityEngine;

namespace Marine.Ship
{
	public class TextureAssetInfo : ScriptableObject
	{
		public const  string DefaultAssetName       = "TextureAssetInfo";
		/// <summary>
		/// Constant texture property names for albedo and specular; nothing in this class reads
		/// them.
		/// </summary>
		public const  string AlbedoTextureName   = "_MainTex";
		public const  string SpecularTextureName = "_SpecMap";

		[SerializeField][Header("艦モデル名")] private string        shipName;
		[SerializeField][Header("テクスチャ情報")] private TextureInfo[] materialArray;

		public string       ShipName      => shipName;
		public TextureInfo[] MaterialArray => materialArray;

		public void Initialize(string folderPath, string shipName, Material[] materials)
		{
		}

		/// <summary>
		/// Serializable so Unity stores each entry inline inside materialArray; its getters are
		/// read-only, so values come only from the constructor or from serialized data.
		/// </summary>
		[Serializable]
		public class TextureInfo
		{
			[SerializeField][Header("マテリアル名")]
			private string materialName;

			[SerializeField][Header("Albedoテクスチャ")]
			private Texture albedoTexture;

			[SerializeField][Header("Specularテクスチャ")]
			private Texture specularTexture;

			/// <summary>
			/// Stores the three values as given, with no null checks.
			/// </summary>
			public TextureInfo(string materialName, Texture albedoTexture, Texture specularTexture)
			{
				this.materialName    = materialName;
				this.albedoTexture   = albedoTexture;
				this.specularTexture = specularTexture;
			}

			public string  MaterialName    => materialName;
			public Texture AlbedoTexture   => albedoTexture;
			public Texture SpecularTexture => specularTexture;
		}
	}
}
