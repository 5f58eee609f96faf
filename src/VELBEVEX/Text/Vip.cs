/*
 * Assigns the VIP screen texts the numbers 1078 to 1090, continuing straight on from UserProfile's
 * 1077.
 */
namespace VELBEVEX.Text
{
    #region Vip
    public enum Vip
    {
        PreviousTitle = 1078,
        CurrentTitle = 1079,
        NextTitle = 1080,
        ReleaseTitle = 1081,
        RankupTitle = 1082,
        NextButton = 1083,
        PrevButton = 1084,
        ReleaseLabel = 1085,
        LoginBonusButton = 1086,
        Price = 1087,
        PremiumPassInfo = 1088,
        PassTopInfo = 1089,
        /// <summary>
        /// MaxVipRank, at 1090, is the highest number in this block.
        /// </summary>
        MaxVipRank = 1090,
    }
    #endregion
}
