namespace Drarinia.Client.EntityModels.Login
{
    /// <summary>
    /// 主题
    /// </summary>
    public class PaletteModel
    {
        /// <summary>
        /// 自定义操作
        /// </summary>
        public bool IsCustom { get; set; }
        /// <summary>
        /// 皮肤显示状态
        /// </summary>
        public bool IsChecked { get; set; }
        /// <summary>
        /// 路径
        /// </summary>
        public string Path { get; set; }
        /// <summary>
        /// 主题名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Set beside Name; nothing in this class ties CurrentName to Name.
        /// </summary>
        public string CurrentName { get; set; }
        /// <summary>
        /// 颜色名字
        /// </summary>
        public string CoreColor { get; set; }
    }
}
