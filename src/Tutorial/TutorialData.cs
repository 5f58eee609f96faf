/*
 * Declares tutorial button event ids and a serializable event record. The record holds a type, id,
 * name, parameter, timing, message, image, face and voice.
 */
namespace Marine.Tutorial
{
    public enum ButtonEventId
    {
        /// <summary>
        /// Start is pinned to 0 and the rest follow in order, so DockButton is 5.
        /// </summary>
        Start = 0,
        Normal,
        Popup,
        Enhance,
        BattleResult,
        DockButton,
    }

    [System.Serializable]
    public struct EventData
    {
        // チュートリアルの種別
        public TutorialType type;
        // イベントのID
        public int eventId;
        // イベント名
        public string eventName;
        // パラメータ
        public float eventParam;
        // 次のイベントへの移行時間
        public float eventTime;
        // メッセージ
        public string message;
        // 画像
        public int imageId;
        // 顔画像
        public int faceId;
        // ボイス
        public VELBEVEX.Sound.SoundData voice;
    }
}
