/*
 * Defines order payment state: 0 means unpaid and 1 means paid.
 */
namespace CYVATEC.SesameSpell.Entity
{
    public enum OrderStatus
    {
        未支付=0,
        已支付 = 1,
    }
}
