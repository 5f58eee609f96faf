using System;
using System.Collections.Generic;
using UnityEngine;

namespace VELBEVEX.Text
{
    /// <summary>
    /// Looks text up by id. The ids of every text enum in this namespace share one numbering, so one
    /// table (a text resource of "id,text" lines) holds them all. Without that resource, or for an
    /// id it lacks, the id itself comes back in the form "Enum.Member".
    /// </summary>
    public static class TextManager
    {
        public const string TableName = "Text/TextTable";

        private static Dictionary<int, string> table = null;

        private static Dictionary<int, string> Table
        {
            get
            {
                if (table == null)
                {
                    table = Load();
                }
                return table;
            }
        }

        /// <summary>
        /// idに対応するテキストを取得する
        /// </summary>
        public static string Get(Enum id)
        {
            string text;
            if (Table.TryGetValue(Convert.ToInt32(id), out text))
            {
                return text;
            }
            return string.Format("{0}.{1}", id.GetType().Name, id);
        }

        /// <summary>
        /// "Enum.Member" の形のキーでテキストを取得する (例 "Tutorial.Character1")
        /// </summary>
        public static string Get(string key)
        {
            var dot = key.IndexOf('.');
            if (0 < dot)
            {
                var type = Type.GetType(string.Format("{0}.{1}", typeof(TextManager).Namespace, key.Substring(0, dot)));
                object id;
                if (type != null && type.IsEnum && Enum.TryParse(type, key.Substring(dot + 1), out id))
                {
                    return Get((Enum)id);
                }
            }
            return key;
        }

        private static Dictionary<int, string> Load()
        {
            var ret = new Dictionary<int, string>();
            var asset = Resources.Load<TextAsset>(TableName);
            if (asset == null)
            {
                return ret;
            }
            foreach (var line in asset.text.Split('\n'))
            {
                var comma = line.IndexOf(',');
                int id;
                if (0 < comma && int.TryParse(line.Substring(0, comma), out id))
                {
                    ret[id] = line.Substring(comma + 1).TrimEnd('\r');
                }
            }
            return ret;
        }
    }
}
