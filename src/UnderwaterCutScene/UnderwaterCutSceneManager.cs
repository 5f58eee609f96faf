/*
 * Shows and hides an underwater scene whose camera-facing mesh, light, bubbles, background and
 * light shafts follow the cameras every frame while it is active. The single instance is created
 * from a Resources prefab on first access of Instance and hides itself in Awake. ShowCutScene then
 * tints its parts from the colour set that matches EnvironmentManager's current time of day.
 * Showing and hiding also toggle EnvironmentManager's underwater mode.
 */
using Marine.Environment;
using UnityEngine;

namespace Marine.UnderwaterCutScene
{
    /// <summary>
    /// カットシーンのマネージャースクリプト（シングルトンパターンを使用）
    /// </summary>
    public class UnderwaterCutSceneManager : MonoBehaviour
    {
        /// <summary>
        /// Holds the colours for one time of day; they are edited in the Inspector and read-only
        /// from code.
        /// </summary>
        [System.Serializable]
        public class ColorData
        {
            [SerializeField] Color meshColor;
            [SerializeField] Color lightColor;
            [SerializeField] Color fogColor;

            public Color MeshColor { get { return meshColor; } }
            public Color LightColor { get { return lightColor; } }
            public Color FogColor { get { return fogColor; } }
        }

        static UnderwaterCutSceneManager instance;

        [SerializeField]
        [Header("カメラの目の前のメッシュ親オブジェクト")]
        Transform cameraOverlayMeshParentTransform;

        [SerializeField]
        [Header("カメラの目の前のメッシュ")]
        MeshRenderer cameraOverlayMeshRenderer;

        [SerializeField]
        [Header("海の光の親オブジェクト")]
        Transform seaLightParentTransform;

        [SerializeField]
        [Header("海の光の親オブジェクト")]
        Light seaLight;

        [SerializeField]
        [Header("泡")]
        Transform underwaterBubble;

        [SerializeField]
        [Header("背景")]
        Transform backgroundQuad;

        [SerializeField]
        [Header("水中に差し込む光")]
        Transform parallelStreamingLight;

        [Header("色")]
        [SerializeField]
        [Header("朝の色データ")]
        ColorData morningColor;
        [SerializeField]
        [Header("昼の色データ")]
        ColorData daytimeColor;
        [SerializeField]
        [Header("夕方の色データ")]
        ColorData eveningColor;
        [SerializeField]
        [Header("夜の色データ")]
        ColorData nightColor;

        public static UnderwaterCutSceneManager Instance
        {
            get
            {
                if (instance == null)
                {
                    // Only this getter sets instance, so a copy placed in a scene any other way is
                    // not stored here.
                    instance = Instantiate(Resources.Load<UnderwaterCutSceneManager>("UnderwaterCutSceneManager"));
                }

                return instance;
            }
        }

        Transform parentCamera;

        Transform mainCamera;

        void Awake()
        {
            HideCutScene();
            // Gives this object its own material copy, so the colour set through sharedMaterial in
            // ShowCutScene changes the copy rather than the renderer's original material.
            cameraOverlayMeshRenderer.material = new Material(cameraOverlayMeshRenderer.material);
        }

        public Color GetFogColor(Skybox.SkyboxTime time)
        {
            return GetColorData(time).FogColor;
        }

        public void ShowCutScene(Transform mainCamera, Transform parentCamera)
        {
            this.mainCamera = mainCamera;
            this.parentCamera = parentCamera;

            gameObject.SetActive(true);

            var time = EnvironmentManager.Instance.CurrentTime;
            var colorData = GetColorData(time);

            cameraOverlayMeshRenderer.sharedMaterial.color = colorData.MeshColor;
            seaLight.color = colorData.LightColor;
            // The light shafts are shown at every time of day except Night.
            parallelStreamingLight.gameObject.SetActive(time != Skybox.SkyboxTime.Night);

            EnvironmentManager.Instance.SetUnderwaterMode(true);
        }

        public void HideCutScene()
        {
            // Deactivating the object stops Update, so camera following runs only between
            // ShowCutScene and HideCutScene.
            gameObject.SetActive(false);
            EnvironmentManager.Instance.SetUnderwaterMode(false);
        }

        ColorData GetColorData(Skybox.SkyboxTime time)
        {
            ColorData data = null;
            switch (time)
            {
                case Skybox.SkyboxTime.Morning:
                    data = morningColor;
                    break;
                case Skybox.SkyboxTime.Daytime:
                    data = daytimeColor;
                    break;
                case Skybox.SkyboxTime.Evening:
                    data = eveningColor;
                    break;
                case Skybox.SkyboxTime.Night:
                    data = nightColor;
                    break;
                default:
                    // An unknown time logs an error and returns null, and GetFogColor and
                    // ShowCutScene then throw on the null data.
                    Debug.LogError("Unknwon SkyboxTime: " + EnvironmentManager.Instance.CurrentTime);
                    break;
            }

            return data;
        }

        void Update()
        {
            // When ShowCutScene supplied no camera, or it has been destroyed, this falls back to
            // the main camera and its parent.
            if (mainCamera == null)
            {
                mainCamera = Camera.main.transform;
            }

            if (parentCamera == null)
            {
                parentCamera = Camera.main.transform.parent;
            }

            // The overlay copies the main camera's full pose, while the bubbles and background
            // follow the parent camera and the light shafts take only its position.
            cameraOverlayMeshParentTransform.position = mainCamera.position;
            cameraOverlayMeshParentTransform.rotation = mainCamera.rotation;

            // Keeps only the parent camera's yaw, so the light turns with the heading but ignores
            // pitch and roll.
            seaLightParentTransform.localRotation = Quaternion.Euler(0, parentCamera.eulerAngles.y, 0);

            underwaterBubble.position = parentCamera.position;
            underwaterBubble.rotation = parentCamera.rotation;

            backgroundQuad.position = parentCamera.position;
            backgroundQuad.rotation = parentCamera.rotation;

            parallelStreamingLight.position = parentCamera.position;
        }
    }
}
