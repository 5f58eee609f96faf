/*
 * Assigns fixed numbers to the base menu and sub menu texts. Values run from 830 to 873 with no
 * gaps, one per member in order. Top begins at 874, so a member added here at 874 or above would
 * repeat a number that Top already uses.
 */
namespace VELBEVEX.Text
{
    #region BaseMenu
    public enum SubMenu
    {
        Profile = 830,
        Option = 831,
        LoginBonus = 832,
        Collection = 833,
        Help = 834,
        OfficialSite = 835,
        Query = 836,
        Succession = 837,
        ClearCache = 838,
        CopyRight = 839,
        BackTitle = 840,
        PushSettings = 841,
        FuelPush = 842,
        CompletedPush = 843,
        EventPush = 844,
        SoundSettings = 845,
        BGMVolume = 846,
        SEVolume = 847,
        VoiceVolume = 848,
        GraphicSettings = 849,
        GraphicLow = 850,
        GraphicMedium = 851,
        GraphicHigh = 852,
        OptionReset = 853,
        OptionResetWarning = 854,
        HelpTitle = 855,
        ConfirmToTitle = 856,
        ConfirmClearCache = 857,
        Guideline = 858,
        RightText = 859,
        SuccessionText = 860,
        Password = 861,
        NeedPassword = 862,
        YourUserId = 863,
        Publish = 864,
        PublishResult = 865,
        TransferInfo = 866,
        PublishError = 867,
        PublishError2 = 868,
        IsPublish = 869,
        PublishTitle = 870,
        SuccessionPassword = 871,
        Confirm = 872,
        /// <summary>
        /// Ends the block at 873; the next number up is Top.TransferTopTitle.
        /// </summary>
        TransferWarning = 873
    }
    #endregion
}
