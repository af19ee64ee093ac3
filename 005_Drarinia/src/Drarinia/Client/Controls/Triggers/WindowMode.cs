/*
 * Enumerates seven window modes, naming combinations of close, minimize and maximize/restore
 * buttons.
 */
namespace Drarinia.Client.Controls.Triggers
{
    /// <summary>
    /// 窗体模式
    /// </summary>
    public enum WindowMode
    {
        None,
        OnlyClose,
        MinAndMaxRestore,
        OnlyMax,
        OnlyMin,
        All,
        MaxAndClose
    }
}
