namespace VELBEVEX
{
    /// <summary>
    /// 端末スペック. The values rank the specs (Low lowest) and match the order of the graphics
    /// toggles in the option menu.
    /// </summary>
    public enum Spec
    {
        Low,
        Medium,
        High,
    }
}
