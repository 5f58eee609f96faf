/*
 * Assigns fixed numbers to the top screen texts for account transfer, policy and support. The run
 * goes from 874 to 921 without gaps, picking up right after SubMenu's last number, 873.
 */
namespace VELBEVEX.Text
{
    #region Top
    public enum Top
    {
        /// <summary>
        /// 874 is one past SubMenu.TransferWarning, so the two enums do not share a number.
        /// </summary>
        TransferTopTitle = 874,
        TransferTopText1 = 875,
        TransferTopText2 = 876,
        TransferTopButton1 = 877,
        TransferTopButton2 = 878,
        TransferTopWarning = 879,
        TransferTitle = 880,
        TransferText = 881,
        /// <summary>
        /// Has the same name as SubMenu.TransferWarning but is a different type with a different
        /// number: 882 rather than 873.
        /// </summary>
        TransferWarning = 882,
        Password = 883,
        UserId = 884,
        TransferConfirm = 885,
        TransferConfirmText = 886,
        Name = 887,
        Grade = 888,
        PlayerIngot = 889,
        TransferConfirmWarning = 890,
        TransferResultTitle = 891,
        TransferResultText = 892,
        TransferResultWarning = 893,
        GameStart = 894,
        TransferErrorText = 895,
        TransferErrorText2 = 896,
        TransferErrorShortId = 897,
        TransferErrorShortPassword = 898,
        TransferErrorNoRestCount = 899,
        PolicyTitle = 900,
        SupportTitle1 = 901,
        SupportTitle2 = 902,
        SupportTitle3 = 903,
        SupportText1 = 904,
        SupportText2 = 905,
        SupportText3 = 906,
        SupportText4 = 907,
        SupportSubject1 = 908,
        SupportSubject2 = 909,
        SupportSubject3 = 910,
        SupportSubject4 = 911,
        SupportSubject5 = 912,
        SupportButton = 913,
        SupportMenuTitle = 914,
        SupportButton1 = 915,
        SupportButton2 = 916,
        SupportButton3 = 917,
        SupportButton4 = 918,
        SupportButton5 = 919,
        SupportButton6 = 920,
        /// <summary>
        /// 921 closes the block; Tree starts at 1032.
        /// </summary>
        SupportMailMessage = 921,
    }
    #endregion
}
