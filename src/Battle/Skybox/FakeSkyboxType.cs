/*
 * Lists the fake skybox modes; Nothing, the zero value, is the default.
 */
using Marine.Skybox;
using UnityEngine;

namespace Marine.Battle.Skybox
{
    public enum FakeSkyboxType
    {
        Nothing,    // 何もしない
        Normal,     // 通常
        Overlook,   // 俯瞰
    }
}
