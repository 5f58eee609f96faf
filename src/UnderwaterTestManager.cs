/*
 * Test driver for the underwater cut scene. Start registers for the GameManager's initialized
 * event. Once that event fires, the handler fades out, sets a daytime, sunny ocean environment,
 * and shows the cut scene using the main camera and the serialized camera transform.
 */
using Marine.Environment;
using Marine.Skybox;
using Marine.UnderwaterCutScene;
using Marine.Weather;
using UnityEngine;

namespace Marine
{
    /// <summary>水中カットシーン演出を確認するためのスクリプト</summary>
    public class UnderwaterTestManager : MonoBehaviour
    {
        [SerializeField]
        private Transform mainCameraGO;

        
        
        private void Start()
        {
            SingletonMonoBehaviour<GameManager>.Instance.InitializedEvent += OnInitialized;
        }


        private void OnInitialized()
        {
            TransitionManager.FadeOut(null);

            SingletonMonoBehaviour<EnvironmentManager>.Instance.Setup(SkyboxTime.Daytime, WeatherKind.Sunny, Environment.Field.FieldType.Ocean);
            
            UnderwaterCutSceneManager.Instance.ShowCutScene(Camera.main.transform, mainCameraGO.transform);
        }
    }
}
