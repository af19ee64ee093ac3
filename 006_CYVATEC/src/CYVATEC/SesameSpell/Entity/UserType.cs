/*
 * Defines user kinds with non-sequential values of 100, 10, and a large negative number for
 * visitors.
 */
namespace CYVATEC.SesameSpell.Entity
{
    public enum UserType
    {
        系统用户=100,
        客服用户=10,
        游客=-1257986,
    }
}
