/*
 * Holds the serialized references of the sea screen and exposes them read-only to the presenter,
 * which drives them. Its one behavior is fading the release overlay image.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Stage.Sea
{
    public class SeaView : MonoBehaviour
    {
        [SerializeField]
        CanvasGroup canvasGroup;
        [SerializeField]
        GameObject buttonParent;
        [SerializeField]
        SeaButton originSeaButton;
        [SerializeField]
        CommonButton worldMapButton;
        [SerializeField]
        RawImage bg;
        [SerializeField]
        Canvas canvas;
        [SerializeField]
        Canvas bgCanvas;
        [SerializeField]
        RectTransform bgParent;
        [SerializeField]
        Image releaseAnimeBg;

        public CanvasGroup CanvasGroup { get { return canvasGroup; } }
        public GameObject ButtonParent { get { return buttonParent; } }
        public SeaButton OriginSeaButton { get { return originSeaButton; } }
        public CommonButton WorldMapButton { get { return worldMapButton; } }
        public RawImage Bg { get { return bg; } }
        public Canvas Canvas { get { return canvas; } }
        public Canvas BgCanvas { get { return bgCanvas; } }
        public RectTransform BgParent { get { return bgParent; } }
        public Image ReleaseAnimeBg { get { return releaseAnimeBg; } }

        public void PlayReleaseAnimeBg(float targetAlpha, Action onComplete)
        {
            // Tweens only the alpha of the overlay's color to targetAlpha over one second, then
            // invokes onComplete. SeaPresenter.ReleaseAnime passes 0.5 to dim the screen and 0.0
            // to clear it.
            DOTween.ToAlpha(() => releaseAnimeBg.color, color => releaseAnimeBg.color = color, targetAlpha, 1.0f)
                .OnComplete(() => onComplete());
        }
    }
}
