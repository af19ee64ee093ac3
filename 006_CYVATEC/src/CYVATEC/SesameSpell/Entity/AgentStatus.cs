/*
 * Defines four agent presence states (online, offline, busy, invisible), numbered 0 to 3.
 */
namespace CYVATEC.SesameSpell.Entity
{
    public enum AgentStatus
    {
        在线=0,
        离线=1,
        忙碌=2,
        隐身=3,
    }
}
