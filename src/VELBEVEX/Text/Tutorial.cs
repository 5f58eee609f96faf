/*
 * Assigns the five tutorial character texts the numbers 1042 to 1046.
 */
namespace VELBEVEX.Text
{
    #region Tutorial
    public enum Tutorial
    {
        Character1 = 1042,
        Character2 = 1043,
        Character3 = 1044,
        Character4 = 1045,
        Character5 = 1046
    }
    #endregion
}
