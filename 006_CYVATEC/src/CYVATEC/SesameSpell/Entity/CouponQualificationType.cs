/*
 * Names what a coupon qualification is measured by (amount, time, or seats), numbered 0 to 2.
 */
namespace CYVATEC.SesameSpell.Entity
{
    public enum CouponQualificationType
    {
        金额 = 0,
        时间 = 1,
        座席 = 2
    }
}
