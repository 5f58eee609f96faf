/*
 * A ScriptableObject asset holding a sprite array set in the editor and exposed through a getter
 * for expansion material icons.
 */
using UnityEngine;

namespace Marine.Menu.Home.Port
{
    // 拡張素材アイコンを設定するScriptableObjectクラス
    [CreateAssetMenu(menuName = "ScriptableObject/Home/Port/ExpansionRequiredMaterialIcons")]
    public class ExpansionRequiredMaterialIcons : ScriptableObject
    {
        [SerializeField] private Sprite[] materialIcons;

        public Sprite[] MaterialIcons => materialIcons;
    }
}
