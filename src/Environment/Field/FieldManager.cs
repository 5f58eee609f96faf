/*
 * Loads the terrain mesh for a battle field, textures it according to field type and weather, and
 * then raises BattleFieldChanged. The load runs in two asynchronous steps, mesh then texture, and
 * currentTextureType carries the texture choice between them. An ocean field has no mesh and
 * reports completion at once.
 */
using UnityEngine;
using VELBEVEX.AssetBundle;
using Marine.Weather;
using System;
using UniRx;

namespace Marine.Environment.Field
{
    public class FieldManager : MonoBehaviour
    {
        public event System.Action BattleFieldChanged = () => { };

        FieldTextureType currentTextureType;

        GameObject currentInstance;

        public void LoadField(FieldType fieldType, WeatherKind weather)
        {
            // Any previous field mesh is destroyed first, also when switching to the ocean.
            if (currentInstance)
            {
                Destroy(currentInstance);
                currentInstance = null;
            }

            // Snow weather gives the Snow texture and any other weather gives Forest. A cliff then
            // uses Rock unless it is snowing, and a forest always uses Forest. So Sunny on a cliff
            // gives Rock, and Snow on a cliff keeps Snow.
            currentTextureType = GetTextureForWeather(weather);
            if (fieldType == FieldType.Cliff && weather != WeatherKind.Snow)
                currentTextureType = FieldTextureType.Rock;
            if (fieldType == FieldType.Forest)
                currentTextureType = FieldTextureType.Forest;

            if (fieldType == FieldType.Ocean)
            {
                BattleFieldChanged();
                return;
            }

            // The asset path is built from the enum name; FieldType.Cliff loads
            // "Fields/Mesh/Cliff_Mesh".
            string fieldName = fieldType + "_Mesh";
            AssetLoader.LoadAsObservable<GameObject>("Fields/Mesh/" + fieldName, true)
                .Subscribe(OnLoadMeshSuccess, OnLoadError);
        }

        void OnLoadMeshSuccess(GameObject prefab)
        {
            currentInstance = Instantiate(prefab, this.transform, false);

            string textureName = currentTextureType + "_tex";
            AssetLoader.LoadAsObservable<Texture>("Fields/Texture/" + textureName, true)
                .Subscribe(OnLoadMaterialSuccess, OnLoadError);
        }

        void OnLoadMaterialSuccess(Texture tex)
        {
            var fieldView = currentInstance.GetComponent<FieldView>();
            var material = fieldView.SharedMaterial;

            // The texture is set on the view's shared material, so every renderer using that
            // material changes too.
            MaterialAttacher.ReattachMaterial(material, true);
            material.mainTexture = tex;

            BattleFieldChanged();
        }

        void OnLoadError(Exception e)
        {
            Debug.LogError("Error changing field: " + e);
        }

        FieldTextureType GetTextureForWeather(WeatherKind weather)
        {
            switch (weather)
            {
                case WeatherKind.Snow: return FieldTextureType.Snow;
            }
            return FieldTextureType.Forest;
        }

    }
}
