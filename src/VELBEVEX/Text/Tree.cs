/*
 * Assigns the tree screen texts the numbers 1032 to 1041, one per member in order, ending just
 * before Tutorial's 1042.
 */
namespace VELBEVEX.Text
{
    #region Tree
    public enum Tree
    {
        NotConditionTitle = 1032,
        NotConditionFormat = 1033,
        NotClearTreeStoryFormat = 1034,
        NotClearMainStoryFormat = 1035,
        LimitCountTextFormat = 1036,
        LimitCountOverMessage = 1037,
        TreeRarity = 1038,
        NotReadyToPlayADV = 1039,
        NoADV = 1040,
        ConditionTitle = 1041
    }
    #endregion
}
