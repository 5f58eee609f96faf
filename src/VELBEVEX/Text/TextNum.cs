namespace VELBEVEX.Text
{
}
