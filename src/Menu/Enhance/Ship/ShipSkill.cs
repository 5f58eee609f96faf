/*
 * Skill-enhancement screen for ships: it reports ShipSkill as its enhance type and fills its ship
 * icon with the ship selected in the shared EnhanceModel, with details on long press.
 */
using UnityEngine;

namespace Marine.Menu.Enhance.Ship
{
  /// <summary>
  /// スキル強化用
  /// </summary>
  public class ShipSkill : EnhanceSkillBase
  {
    [SerializeField] private ShipIconMiddle shipIcon;

    public override EnhanceType MyEnhanceType { get { return EnhanceType.ShipSkill; } }
    //================================================================

    public override void InitIcon()
    {
      var item = SingletonClass<EnhanceModel>.Instance.SelectedShipModel;

      shipIcon.Init(item, IconMiddleBase.DetailButtonMode.LongPress);
    }
  }
}
