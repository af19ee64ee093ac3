using System;

namespace TortaTec.Common
{
    /// <summary>
    /// Flag values combine with OR; Normal is zero, so it stays set only when no other flag is
    /// present.
    /// </summary>
    [Flags()]
    public enum ShellIconStateConstants
    {
        /// <summary>
        /// 默认，显示关闭的文件夹图标
        /// </summary>
        ShellIconStateNormal = 0,

        /// <summary>
        /// 链接图标
        /// </summary>
        ShellIconStateLinkOverlay = 0x00008000,

        /// <summary>
        /// 选定图标
        /// </summary>
        ShellIconStateSelected = 0x00010000,

        /// <summary>
        /// 显示打开的文件夹图标
        /// </summary>
        ShellIconStateOpen = 0x000000002,

        /// <summary>
        /// 添加重叠样式，如共享图标
        /// </summary>
        ShellIconAddOverlays = 0x000000020
    }
}
