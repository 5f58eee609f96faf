/*
 * Loads airplane model prefabs from asset bundles through one singleton that is created on first
 * use and kept across scene loads. An airplane id and a quality value become a bundle path. The
 * asset named "AssetInfo" in that bundle is loaded through an AssetLoaderWithCache, so a repeated
 * request or a request made during a load for the same path reuses that load. Its model prefab is
 * then taken out, and the shaders on its mesh renderer materials are looked up again by name
 * before the prefab reaches the subscriber.
 */
using System.Linq;
using VELBEVEX.AssetBundle;
using Marine.Ship;
using Unity.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Marine.AssetBundle
{
	/// <summary>
	/// 艦載機モデル用ローダ
	/// </summary>
	public class AirplaneModelLoader : MonoBehaviour
	{

		#region private 変数
		/// <summary>インスタンス</summary>
		static AirplaneModelLoader instance;

		/// <summary>モデルローダ</summary>
		AssetLoaderWithCache<AssetInfoBase> modelLoader = new AssetLoaderWithCache<AssetInfoBase>();
		#endregion

		#region Getter
		/// <summary>インスタンスの取得</summary>
		public static AirplaneModelLoader Instance
		{
			get
			{
				// Unity's overloaded null check also treats a destroyed loader as missing, so a
				// fresh GameObject and component are made on the next access.
				if (instance == null)
				{
					// ゲームオブジェクト作成、AirplaneModelLoaderアタッチ
					instance = new GameObject("AirplaneModelLoader").AddComponent<AirplaneModelLoader>();

					// シーン切替しても破壊しない
					DontDestroyOnLoad(instance);
				}
				return instance;
			}
		}
		#endregion

		public System.IObservable<GameObject> LoadAirplaneAsObservable(int airplaneId, AirplaneModelQuality quality)
		{
			string path = string.Empty;
			switch (quality)
			{
				case AirplaneModelQuality.Ground_High:
					// The "00" format pads to at least two digits: id 7 gives
					// "Airplanes/High/gaon_07", and id 123 gives "gaon_123".
					path = string.Format("Airplanes/High/gaon_{0}", airplaneId.ToString("00"));
					break;
				case AirplaneModelQuality.Ground_Low:
					path = string.Format("Airplanes/Low/gaon_{0}", airplaneId.ToString("00"));
					break;
				case AirplaneModelQuality.Air_High:
					path = string.Format("Airplanes/High/gaoff_{0}", airplaneId.ToString("00"));
					break;
				case AirplaneModelQuality.Air_Low:
					path = string.Format("Airplanes/Low/gaoff_{0}", airplaneId.ToString("00"));
					break;
				default:
					Debug.LogError("Unknown AirplaneModelQuality: " + quality.ToString());
					break;
			}

			// Do runs on every emission, including cache hits, so the shader lookup repeats on
			// each request.
			return modelLoader.LoadAssetAsObservableWithCache(path, "AssetInfo")
													  .Select(info => info.GetModelPrefab())
													  .Do(prefab => ReattachShaders(prefab));
		}

		/// <summary>
		/// This works on sharedMaterials, so the prefab's own materials change and every object
		/// that shares them sees the change. ToList materializes the sequence so that List.ForEach
		/// can run over it.
		/// </summary>
		private static void ReattachShaders(GameObject targetObject)
		{
			// シェーダー情報が含まれていないアセットバンドル用対策
			// プレファブMeshの全マテリアルからシェーダーを取得し直す
			targetObject.DescendantsAndSelf()
						.OfComponent<MeshRenderer>()
						.SelectMany(mr => mr.sharedMaterials)
						.ToList()
						.ForEach(m => m.shader = Shader.Find(m.shader.name));
		}
	}
}
