namespace Drarinia.Client.EntityModels.Login
{
    /// <summary>
    /// 菜单开始入口
    /// </summary>
    public enum MenuStartLocation
    {
        /// <summary>
        /// 右上角
        /// </summary>
        TopRight,
        /// <summary>
        /// 左上角
        /// </summary>
        TopLeft,
        /// <summary>
        /// 左下角
        /// </summary>
        BottomLeft,
        /// <summary>
        /// 右下角
        /// </summary>
        BottomRight,
        /// <summary>
        /// 中间
        /// </summary>
        Center
    }
}
