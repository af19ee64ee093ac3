/*
 * Lists messaging services without explicit values, so declaration order sets them from AIM = 0 to
 * GoogleTalk = 5, and reordering changes them.
 */
namespace CYVATEC.SesameSpell.Entity
{
    public enum IM
    {
        AIM,
        YahooMessenger,
        MSN,
        Skype,
        QQ,
        GoogleTalk
    }
}
