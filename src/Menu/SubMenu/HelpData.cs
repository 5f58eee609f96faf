/*
 * Asset data for help content: a list of categories, each with a title and a list of entries
 * holding a title, text and a sprite.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Marine.Menu.SubMenu
{
	public class HelpData : ScriptableObject
	{
        [System.Serializable]
        public struct Category
        {
            public string Title;
            public List<Contents> ContentsList;
        }

        [System.Serializable]
        public struct Contents
        {
            public string Title;
            public string Text;
            public Sprite Image;
        }

        public List<Category> CategoryList;
	}
}
