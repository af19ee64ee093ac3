namespace Drarinia.Client.EntityModels.Login
{
    /// <summary>
    /// 动画效果
    /// </summary>
    public enum EffectType
    {
        /// <summary>
        /// 高级
        /// </summary>
        High,
        /// <summary>
        /// 默认
        /// </summary>
        Normal,
        /// <summary>
        /// 简单
        /// </summary>
        Low,
        /// <summary>
        /// 关闭
        /// </summary>
        Close,
        /// <summary>
        /// 动画开启, the advanced effect
        /// </summary>
        Swing = High
    }
}
