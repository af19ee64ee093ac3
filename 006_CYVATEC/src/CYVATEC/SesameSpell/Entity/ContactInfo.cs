namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 联系方式
    /// </summary>
    public class ContactInfo
    {
    }
}
