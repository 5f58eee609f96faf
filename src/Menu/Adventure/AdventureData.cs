/*
 * Serialized data for one adventure scenario: an ordered list of script commands plus the
 * characters, sprites, sounds and background music it uses. AdventureModel loads this asset by
 * scenario id, and AdventureManager hands it to the presenter. Each AdventureCommandData holds one
 * command with its text, slot and resource ids.
 */
using System;
using VELBEVEX.Sound;
using System.Collections.Generic;
using UnityEngine;

namespace Marine.Menu.Adventure
{
    /// <summary>
    /// Marked Serializable so Unity can store the command list inside the asset and show it in the
    /// inspector.
    /// </summary>
    [Serializable]
    public struct AdventureCommandData
    {
        public ScriptCommandType command;
        [Multiline(2)]
        public string text;
        public int slot;
        public int soundId;
        public int bgmId;
        public int imgId;
        public int faceId;

        public AdventureCommandData(ScriptCommandType command, string text, int slot, int soundId, int imgId, int faceId)
        {
            this.command = command;
            this.text = text;
            this.slot = slot;
            this.soundId = soundId;
            this.bgmId = soundId;
            this.imgId = imgId;
            this.faceId = faceId;
        }
    }

    /// <summary>
    /// Unity serializes the private lists, and each getter returns the list itself, so callers
    /// change the asset's contents directly.
    /// </summary>
    public class AdventureData : ScriptableObject
    {
        [SerializeField]
        private List<AdventureCommandData> scripts = new List<AdventureCommandData>();
        public List<AdventureCommandData> Scripts { get { return scripts; } }

        [SerializeField]
        private List<AdventureCharacterSet> characters = new List<AdventureCharacterSet>();
        public List<AdventureCharacterSet> Characters { get { return characters; } }

        [SerializeField]
        private List<Sprite> spriteList = new List<Sprite>();
        public List<Sprite> Sprites { get { return spriteList; } }

        [SerializeField]
        private List<SoundData> soundList = new List<SoundData>();
        public List<SoundData> Sounds { get { return soundList; } }

        [SerializeField]
        private List<BgmDataScriptableObject> bgmList = new List<BgmDataScriptableObject>();
        public List<BgmDataScriptableObject> BgmList { get { return bgmList; } }

        /// <summary>
        /// Empties all five lists, leaving an asset with no commands or resources.
        /// </summary>
        public void Clear()
        {
            scripts.Clear();
            soundList.Clear();
            bgmList.Clear();
            spriteList.Clear();
            characters.Clear();
        }
    }
}
