/*
 * Applies albedo and specular textures from a TextureAssetInfo to a model's materials, matching
 * each material to a texture entry by name. One overload edits a MeshAssetInfo's materials and
 * prefab in place and reassigns their shaders by name. The other works on a BattleShipModel's
 * renderers and returns the model unchanged when no texture info is given.
 */
using System;
using System.Linq;
using Marine.Battle.Model;
using Marine.Ship;
using Unity.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Marine.AssetBundle
{
    public class ShipModelMerger
    {
        public static GameObject Merge(MeshAssetInfo meshAssetInfo, TextureAssetInfo textureAssetInfo)
        {
            foreach (var material in meshAssetInfo.MaterialArray)
            {
                // A material with no entry of the same name keeps its current textures; if names
                // repeat, the first entry wins.
                var texture = textureAssetInfo.MaterialArray.FirstOrDefault(m => m.MaterialName == material.name);
                if (texture != null)
                {
                    material.SetTexture("_MainTex", texture.AlbedoTexture);
                    material.SetTexture("_SpecMap", texture.SpecularTexture);
                }
            }

            var go = meshAssetInfo.Prefab;
            var mrs = go.DescendantsAndSelf().OfComponent<MeshRenderer>();
            // Distinct makes each shared material get its shader replaced only once, even when
            // several renderers use it. The replacement is whatever Shader.Find returns for the
            // same shader name.
            mrs.SelectMany(mr => mr.sharedMaterials).Distinct().ToList()
                .ForEach(m => { m.shader = Shader.Find(m.shader.name); });
            return go;
        }

        public static BattleShipModel Merge(BattleShipModel battleShipModel, TextureAssetInfo textureAssetInfo)
        {
            if (textureAssetInfo == null)
            {
                return battleShipModel;
            }

            var meshRenderer = battleShipModel.gameObject.DescendantsAndSelf().OfComponent<MeshRenderer>().ToArray();
            foreach (var meshRenderer1 in meshRenderer)
            {
                for (int i = 0; i < meshRenderer1.materials.Length; i++)
                {
                    meshRenderer1.materials[i] = new Material(meshRenderer1.materials[i]);
                }
            }

            var materials = meshRenderer.SelectMany(m => m.materials);

            foreach (var material in materials)
            {
                // Reading materials gives per-renderer instances whose names carry a " (Instance)"
                // suffix; stripping it lets the name match MaterialName.
                material.name = System.Text.RegularExpressions.Regex.Replace(material.name, " \\(Instance\\)", string.Empty);
                var texture = textureAssetInfo.MaterialArray.FirstOrDefault(m => m.MaterialName == material.name);
                if (texture != null)
                {
                    material.SetTexture("_MainTex", texture.AlbedoTexture);
                    material.SetTexture("_SpecMap", texture.SpecularTexture);
                }
            }
            return battleShipModel;
        }
    }
}
