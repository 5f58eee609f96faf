/*
 * Serves digit sprites from an asset array by index.
 */
using UnityEngine;

namespace Marine.Menu
{

    /// <summary>
    /// 数字用のScriptableObject
    /// ※命名規則
    /// 0~9まで配列に放り込む（11個）
    /// s = ﾏｲﾅｽの-
    /// p = ﾊﾟｰｾﾝﾄの%
    /// </summary>
    [CreateAssetMenu(menuName = "ScriptableObject/Image/NumberImageData")]
    public class NumberImageData : ScriptableObject
    {
        [SerializeField] private Sprite[] numSp = null;

        public Sprite[] NumSp { get { return this.numSp; } }

        public Sprite GetSprite(int no)
        {
            // Indices at or past the end fall back to the first sprite, so 12 with 11 sprites
            // returns numSp[0].
            if (no >= numSp.Length)
            {
                return this.numSp[0];
            }
            else
            {
                return this.numSp[no];
            }
        }
    }
}
