/*
 * Classifies an app as ordinary, monthly, or free, numbered 0 to 2.
 */
namespace CYVATEC.SesameSpell.Entity
{
    public enum AppType
    {
        普通 = 0,
        包月 = 1,
        免费 = 2
    }
}
