/*
 * Defines order error codes, all negative and running from -100 to -104, so they never overlap
 * zero or positive values.
 */
namespace CYVATEC.SesameSpell.Entity
{
    public enum ErrorCode
    {
        订单用户非法=-100,
        订单金额非法 = -101,
        订单已支付 = -102,
        无效的返回地址 = -103,
        订单不存在 = -104
    }
}
