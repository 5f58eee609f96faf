/*
 * Holds the scene's background RawImage and canvas, so the manager can set the loaded texture and
 * switch the canvas layers.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Marine.Menu.Home.Port.HomePort
{
    public class HomePortView : MonoBehaviour
    {
        [SerializeField] private RawImage backGround;
        public RawImage BackGround { get { return backGround; } }

        [SerializeField] private Canvas canvas;
        public Canvas Canvas { get { return canvas; } }
    }
}
