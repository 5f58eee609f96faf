/*
 * Assigns the profile screen texts the numbers 1047 to 1077 without gaps. They cover name, grade,
 * level, ID, comment, PVP and guild stats, and the purchase prompts.
 */
namespace VELBEVEX.Text
{
    #region UserProfile
    public enum UserProfile
    {
        UserName = 1047,
        Grade = 1048,
        Lv = 1049,
        Exp = 1050,
        ChangeIcon = 1051,
        UserID = 1052,
        IDCopy = 1053,
        Comment = 1054,
        /// <summary>
        /// PVP entries take 1055 to 1060 and guild entries take 1061 to 1068.
        /// </summary>
        PvpTitle = 1055,
        PvpGradeLabel = 1056,
        PvpCurrentRankingLabel = 1057,
        PvpWinCountLabel = 1058,
        PvpCurrentRanking = 1059,
        PvpWinCount = 1060,
        GvgTitle = 1061,
        GvgGuildNameLabel = 1062,
        GvgRankingLabel = 1063,
        GvgMaxRankingLabel = 1064,
        GvgMvpCountLabel = 1065,
        GvgCurrentRanking = 1066,
        GvgMaxRanking = 1067,
        GvgMvpCount = 1068,
        NameEditWarning = 1069,
        ConfirmationBuy = 1070,
        BuyMessage = 1071,
        IngotUseCaution = 1072,
        Paid = 1073,
        Free = 1074,
        ChangeAndBuy = 1075,
        BuyResultPopupTitle = 1076,
        /// <summary>
        /// 1077 is the last number here; Vip starts at 1078.
        /// </summary>
        BuyResultPopupText = 1077,
    }
    #endregion
}
