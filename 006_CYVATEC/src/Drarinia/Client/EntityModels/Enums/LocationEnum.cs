using Drarinia.Client.Basic.Basic;

namespace Drarinia.Client.EntityModels.Enums
{
    /// <summary>
    /// Values are implicit, running from Center as 0 to BottomRight as 4. MenuStartLocation lists
    /// the same corners in a different order, so the two must not be cast into each other.
    /// </summary>
    [IgnoreAttribute]
    public enum LocationEnum
    {
        /// <summary>
        /// 中间
        /// </summary>
        Center,
        /// <summary>
        /// 左上
        /// </summary>
        TopLeft,
        /// <summary>
        /// 右上
        /// </summary>
        TopRight,
        /// <summary>
        /// 左下
        /// </summary>
        BottomLeft,
        /// <summary>
        /// 右下
        /// </summary>
        BottomRight
    }
}
