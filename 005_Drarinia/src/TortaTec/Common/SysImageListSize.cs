namespace TortaTec.Common
{
    /// <summary>
    /// 获取图标的尺寸
    /// </summary>
    public enum SysImageListSize
    {
        /// <summary>
        /// 大图标 (SHGFI_LARGEICON | SHGFI_SYSICONINDEX) 32x32
        /// </summary>
        largeIcons = 0x0,

        /// <summary>
        /// 小图标 (SHGFI_SMALLICON | SHGFI_SYSICONINDEX) 16x16
        /// </summary>
        smallIcons = 0x1,

        /// <summary>
        /// Extra sized icon
        /// </summary>
        extraLargeIcons = 0x2,

        /// <summary>
        /// 特大图标 (vista) 256x256
        /// </summary>
        jumbo = 0x4
    }
}
