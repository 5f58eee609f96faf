/*
 * Loads ship assets from asset bundles and keeps them in static caches that the whole process
 * shares. A ship image id and a quality are formatted into a bundle path, which keys the merged
 * models stored by Load and the raw ShipAssetInfo stored by LoadAssetInfo. A third cache holds
 * material copies made by CreateShipInstanceFromShipAssetInfo, keyed by ship name and albedo
 * texture name. LoadAndCreate passes LoadAssetInfo's result into instance creation, LoadNullObject
 * reads null object info from the prefab without caching, and Release empties all three caches.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Unity.Linq;
using UniRx;
using UnityEngine;

namespace Marine.Ship
{
    public class ShipModelLoader : SingletonClass<ShipModelLoader>
    {
        /// <summary>
        /// D5 pads the id to five digits: id 42 with High quality gives
        /// "Ships/High/Data/ShipAssetInfo_00042".
        /// </summary>
        private const string ShipHighModelPathFormat = "Ships/High/Data/ShipAssetInfo_{0:D5}";
        private const string ShipLowModelPathFormat = "Ships/Low/Data/ShipAssetInfo_{0:D5}";

        /// <summary>読み込んだ艦船情報コレクション</summary>
        private static Dictionary<string, GameObject> loadedShipModel = new Dictionary<string, GameObject>();

        /// <summary>読み込んだ艦船情報コレクション(アセット情報のみ)</summary>
        private static Dictionary<string, ShipAssetInfo> loadedShipAssetInfo = new Dictionary<string, ShipAssetInfo>();

        /// <summary>艦船モデルマテリアルキャッシュコレクション</summary>
        private static Dictionary<string, Material> materialCacheDict = new Dictionary<string, Material>();

        /// <summary>
        /// 艦船モデルの読み込み
        /// </summary>
        /// <param name="shipImageId">The identifier.</param>
        /// <param name="quality">The quality.</param>
        /// <param name="targetObject">The target object.</param>
        /// <param name="loadCompletedEvent">The load completed event.</param>
        public void Load(int shipImageId, ShipModelQuality quality, GameObject targetObject, System.Action<GameObject> loadCompletedEvent)
        {
            var path = GetAssetPath(shipImageId, quality);
            if (loadedShipModel.ContainsKey(path))
            {
                // A cache hit calls the callback synchronously, before Load returns, while a miss
                // calls it later from the subscription.
                loadCompletedEvent(loadedShipModel[path]);
            }
            else
            {
                // AddTo ties the subscription to targetObject, so destroying the target disposes
                // it and the callback is dropped.
                VELBEVEX.AssetBundle.AssetLoader.LoadAsObservable<ShipAssetInfo>(path, true)
                    .Subscribe(
                        assetInfo =>
                        {
                            if (targetObject == null)
                            {
                                return;
                            }
                            // Two Load calls for one path can both miss the cache and both
                            // subscribe, so this second check lets the later completion reuse the
                            // first merged model. Without it, Dictionary.Add below would throw on
                            // the duplicate key.
                            if (loadedShipModel.ContainsKey(path))
                            {
                                loadCompletedEvent(loadedShipModel[path]);
                            }
                            else
                            {
                                // If either part is missing, the critical error popup is shown,
                                // nothing is cached and the callback is never called.
                                if (null != assetInfo.MeshAssetInfo && null != assetInfo.MaterialAssetInfo)
                                {
                                    //各アセットを結合        
                                    var obj = Marine.AssetBundle.ShipModelMerger.Merge(assetInfo.MeshAssetInfo, assetInfo.MaterialAssetInfo);
                                    loadedShipModel.Add(path, obj);

                                    loadCompletedEvent(obj);
                                }
                                else
                                {
                                    PopupWindowManager.AssetLoadCriticalError();
                                }
                            }
                        }
                    )
                    .AddTo(targetObject);
            }
        }

        /// <summary>
        /// 艦船モデルの読み込み
        /// </summary>
        /// <param name="shipImageId">The identifier.</param>
        /// <param name="quality">The quality.</param>
        /// <param name="loadCompletedEvent">The load completed event.</param>
        public void LoadAssetInfo(int shipImageId, ShipModelQuality quality, System.Action<ShipAssetInfo> loadCompletedEvent)
        {
            var path = GetAssetPath(shipImageId, quality);
            // Only finished loads are cached, so two calls made before the first load completes
            // each start their own load.
            if (loadedShipAssetInfo.ContainsKey(path))
            {
                loadCompletedEvent(loadedShipAssetInfo[path]);
            }
            else
            {
                VELBEVEX.AssetBundle.AssetLoader.LoadAsObservable<ShipAssetInfo>(path, true)
                    .Subscribe(
                        assetInfo =>
                        {
                            // The indexer overwrites an existing entry instead of throwing, so
                            // concurrent loads for one path are harmless here.
                            loadedShipAssetInfo[path] = assetInfo;

                            loadCompletedEvent(assetInfo);
                        },
                        ex =>
                        {
                            // The retry action calls LoadAssetInfo again with the same arguments.
                            // The "as" cast passes null when the error is not an
                            // AssetBundleException.
                            PopupWindowManager.AssetLoadError(
                                ex as VELBEVEX.AssetBundle.AssetBundleException,
                                () => LoadAssetInfo(shipImageId, quality, loadCompletedEvent));
                        });
            }
        }

		/// <summary>
		/// 読み込んだ艦船モデルアセットからのインスタンス生成
		/// </summary>
		/// <param name="shipAssetInfo">The ship asset info.</param>
		public GameObject CreateShipInstanceFromShipAssetInfo(ShipAssetInfo shipAssetInfo)
		{
			//各アセットを結合        
			var merge = Object.Instantiate(shipAssetInfo.MeshAssetInfo.Prefab);

			// Every descendant is visited, including ones without a MeshRenderer, and those give
			// null and are skipped below.
			foreach (var mr in merge.DescendantsAndSelf().Select(x => x.GetComponent<MeshRenderer>()))
			{
				//設定がなければ飛ばす
				//NullObjectはfalse
				if (mr == null)
				{
					continue;
				}

				// The renderer's materials property returns per-renderer instances as a new array,
				// so edits to this array take effect only when it is assigned back below.
				var materials = mr.materials;

				// For each slot, every source material is compared with the slot's name after the
				// instance suffix is removed: "Deck (Instance)" becomes "Deck". The slot is
				// replaced only when a texture entry with that name exists and the source
				// material's name is also "Deck".
				for (int loopCounter = 0; loopCounter < materials.Length; ++loopCounter)
				{
					//prefabのオリジナルマテリアルループ
					foreach (var m in shipAssetInfo.MeshAssetInfo.MaterialArray)
					{
						//MeshRendererのマテリアル名は元のマテリアル名 + " (Instance)"というネーミングになっている
						//なので除去「 (Instance)」する
						string materialName = Regex.Replace(materials[loopCounter].name, " \\(Instance\\)", string.Empty);
						//表面からアルベドテクスチャ取得
						//MaterialInfoのname から テクスチャを検索して、一致したもののみアルベドテクスチャとする
						var textureInfo = shipAssetInfo.MaterialAssetInfo.MaterialArray.FirstOrDefault(
							x => x.MaterialName == materialName);

						//アルベドテクスチャからキャッシュパスを作る
						string cachePath = string.Format(
							"{0}-{1}",
							shipAssetInfo.MaterialAssetInfo.ShipName,
							textureInfo != null && textureInfo.AlbedoTexture != null
								? textureInfo.AlbedoTexture.name
								: string.Empty);

						//TextureInfoの名前からマテリアル取得
						if (textureInfo != null && materialName.Equals(m.name))
						{
							//取得した名前のキャッシュがあるかを判定
							if (materialCacheDict.ContainsKey(cachePath))
							{
								//あった場合は保存してあるマテリアルで置き換える
								materials[loopCounter] = materialCacheDict[cachePath];
							}
							else
							{
								//インスタンスを生成してコピー
								var mat = Object.Instantiate(m);
								//テクスチャをそのマテリアルにアタッチ
								mat.SetTexture("_MainTex", textureInfo.AlbedoTexture);
								// The textures go onto a copy of the source material, so the
								// material in the bundle stays unchanged.
								mat.SetTexture("_SpecMap", textureInfo.SpecularTexture);

								//艦船用マテリアルを参照
								materials[loopCounter] = mat;

								//テクスチャの差し替えとキャッシュ
								materialCacheDict.Add(cachePath, mat);
							}
						}
					}
				}

				// This assignment writes the edited array back to the renderer. Without it, the
				// replacements above would be lost.
				mr.materials = materials;
			}

			// Each call returns a new instance. The materials in it can be copies taken from the
			// shared cache, so editing them affects other ships that use the same ship name and
			// albedo texture.
			return merge;
		}

        /// <summary>
        /// 艦船モデルをロードしてインスタンスを生成して返す
        /// </summary>
        /// <param name="shipImageId">The identifier.</param>
        /// <param name="quality">The quality.</param>
        /// <param name="loadCompletedEvent">The load completed event.</param>
        public void LoadAndCreate(int shipImageId, ShipModelQuality quality, System.Action<GameObject> loadCompletedEvent)
        {
            // The asset info may come from the cache, but a new instance is created on every call.
            this.LoadAssetInfo(shipImageId, quality, (shipAssetInfo) =>
            {
                var obj = CreateShipInstanceFromShipAssetInfo(shipAssetInfo);

                loadCompletedEvent(obj);
            });
        }

        /// <summary>
        /// ヌルオブジェクトのロード
        /// </summary>
        /// <param name="shipImageId">The ship image identifier.</param>
        /// <param name="quality">The quality.</param>
        /// <param name="loadCompletedEvent">The load completed event.</param>
        public void LoadNullObject(int shipImageId, ShipModelQuality quality, System.Action<NullObjectAssetInfo> loadCompletedEvent)
        {
            // This load is not cached, and it has no error callback.
            var path = GetAssetPath(shipImageId, quality);
            VELBEVEX.AssetBundle.AssetLoader.LoadAsObservable<ShipAssetInfo>(path, true)
                .Subscribe(
                    (assetInfo) =>
                    {
                        if (null != assetInfo.MeshAssetInfo && null != assetInfo.MaterialAssetInfo)
                        {
                            // The info is read from the prefab's component, not from an instance
                            // of it.
                            var battleShipModel = assetInfo.MeshAssetInfo.Prefab.GetComponent<Marine.Battle.Model.BattleShipModel>();
                            loadCompletedEvent(battleShipModel.NullObjectInfo);
                        }
                        else
                        {
                            PopupWindowManager.AssetLoadCriticalError();
                        }
                    });
        }

        private static string GetAssetPath(int shipImageId, ShipModelQuality quality)
        {
            string path = string.Empty;
            switch (quality)
            {
                case ShipModelQuality.High:
                    path = string.Format(ShipHighModelPathFormat, shipImageId);
                    break;
                case ShipModelQuality.Low:
                    path = string.Format(ShipLowModelPathFormat, shipImageId);
                    break;
                // An unknown quality only logs an error, and the path keeps its initial value.
                default:
                    Debug.LogError("Unknown ShipModelQuality: " + quality);
                    break;
            }
            return path;
        }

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

		/// <summary>
		/// Clear only drops the dictionary references. Models and materials already given to
		/// callers stay usable, and later calls load or build them again.
		/// </summary>
		public static void Release()
		{
			loadedShipModel.Clear();
			loadedShipAssetInfo.Clear();
			materialCacheDict.Clear();
		}
    }
}
