/*
 * Defines visitor states numbered 0 to 3: browsing, chat started, staying, and disconnected.
 */
namespace CYVATEC.SesameSpell.Entity
{
    public enum VisitorStatus
    {
        浏览中=0,
        发起对话=1,
        停留=2,
        断开=3
    }
}
