/*
 * Defines three payment channels, numbered 0 to 2; the stored integer identifies each channel.
 */
namespace CYVATEC.SesameSpell.Entity
{
    public enum PayMethod
    {
        支付宝=0,
        芝麻支付=1,
        交通银行=2
    }
}
