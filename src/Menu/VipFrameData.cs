 /*
  * Asset holding an ordered array of frame sprites, read as a whole or by index. GetSprite throws
  * on an out-of-range index.
  */
 using UnityEngine;

namespace Marine.Menu
{
  [CreateAssetMenu( menuName = "ScriptableObject/Image/VipFrameData" )]
public class VipFrameData : ScriptableObject
{
  [ SerializeField ]
  private Sprite[] frameSprite;
  public Sprite[] FrameSprite
  {
    get { return frameSprite; }
  }

  public Sprite GetSprite( int index )
  {
    return frameSprite[index];
  }
}
}
