/*
 * Demo controller: one button loads the "Mvrp" scene from its asset bundle additively, the other
 * unloads it again through SceneManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UniRx;

namespace VELBEVEX.AssetBundle.Demo
{
    public class ExampleDemo : MonoBehaviour
    {
        [SerializeField]
        private Button loadButton = null;

        [SerializeField]
        private Button unloadButton = null;

        private void Start()
        {
            loadButton.OnClickAsObservable().Subscribe(_ =>
            {
                AssetLoader.LoadScene("Scenes/Examples/Mvrp", LoadSceneMode.Additive, scene =>
                {
                });
            });

            unloadButton.OnClickAsObservable().Subscribe(_ =>
            {
                // This name matches the last segment of the bundle path loaded above, which is the
                // scene name AssetLoader derives.
                SceneManager.UnloadSceneAsync("Mvrp");
            });
        }
    }
}
