/*
 * Serializable inspector structs: a tab's button with its cover and object, and a country id
 * paired with its sprite.
 */
using UnityEngine;

namespace Marine.Menu.Collection.CrewDetail
{
    [System.Serializable]
    public struct TabButton
    {
        public global::UnityEngine.UI.Button button;
        public global::UnityEngine.GameObject buttonCover;
        public global::UnityEngine.GameObject obj;
    }

    [System.Serializable]
    public struct CountryData
    {
        public int id;
        public global::UnityEngine.Sprite sprite;
    }
}
