namespace Drarinia.Client.EntityModels.Enums
{
    /// <summary>
    /// 菜单装饰: the decoration shown over the menu.
    /// </summary>
    public enum AttchedType
    {
        Snow,
        Sun
    }
}
