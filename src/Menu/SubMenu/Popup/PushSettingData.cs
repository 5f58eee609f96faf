/*
 * Declares the callbacks that push and volume settings raise, and the serializable UI references
 * that each setting row holds.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

namespace Marine.Menu.SubMenu.Popup
{
    /// <summary>
    /// PushSettingPopupViewから見たもので
    /// UIから処理したいことをまとめたデリゲート
    /// </summary>
    /// <param name="idx"></param>
    public delegate bool OnPushSettingChange(int idx);
    /// <summary>
    /// Takes the setting index and a value, unlike OnPushSettingChange, which returns a bool.
    /// </summary>
    public delegate void OnVolumeChange(int idx, int num);


    /// <summary>
    /// Push設定の構造体
    /// </summary>
    [Serializable]
    public struct PushSettingData
    {
        public Button button;
        public GameObject on;
        public GameObject off;
    }

    /// <summary>
    /// ボリューム設定構造体
    /// </summary>
    [Serializable]
    public struct VolumeSettingData
    {
        public Slider slider;
        public Button upButton;
        public Button downButton;
    }

}
