/*
 * Defines order kinds starting at 1, so the second member is implicitly 2 and the default value 0
 * matches no member.
 */
namespace CYVATEC.SesameSpell.Entity
{
    public enum OrderStyle
    {
        充值订单=1,
        销售订单
    }
}
