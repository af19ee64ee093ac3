/*
 * Defines gender values where unknown is -1, which leaves 0 for female and 1 for male.
 */
namespace CYVATEC.SesameSpell.Entity
{
    public enum Gender
    {
        未知=-1,
        女 = 0,
        男=1
    }
}
