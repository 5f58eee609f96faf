using UnityEngine;

namespace Marine.Environment.Field
{
    public enum FieldType
    {
        /// <summary>
        /// Order defines the values; serialized fields depend on it.
        /// </summary>
        HomeIslands,      // 自国近海
        Ocean,            // 広大な海域
        Strait,           // 海峡属
        Cliff,            // 断崖絶壁
        Forest,           // 森
    }
    public enum FieldTextureType
    {
        Forest,         // 森属
        Rock,           // 岩場絶壁
        Snow,           // 雪原
    }
}
