/*
 * Holds one adventure character's name, body sprite, face sprite list and face position.
 */
using UnityEngine;

namespace Marine.Menu.Adventure
{
    [System.Serializable]
    public struct AdventureCharacterSet
    {
        public string name;
        public Sprite img;
        public Sprite[] faceList;
        public Vector2 facePos;
    }
}
