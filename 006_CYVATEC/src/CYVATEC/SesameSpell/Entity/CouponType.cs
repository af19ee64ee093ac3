/*
 * Defines four coupon kinds, numbered 0 to 3: discount, flat reduction, added time, or added
 * seats.
 */
namespace CYVATEC.SesameSpell.Entity
{
    public enum CouponType
    {
        折扣 = 0,
        立减 = 1,
        送时间 = 2,
        送座席 = 3,
    }
}
