/*
 * Declares world map callbacks; MapButtonAct here passes a sea id.
 */
namespace Marine.Menu.Stage.World
{
    public delegate void ButtonAct();
    public delegate void MapButtonAct(int seaId);
}
