/*
 * Identifies which client a login came from, numbered 0 to 3, with 3 covering any other client.
 */
namespace CYVATEC.SesameSpell.Entity
{
    public enum LoginClient
    {
        芝麻翻译专业版=0,
        芝麻客服网页版=1,
        芝麻翻译个人版=2,
        其他=3
    }
}
