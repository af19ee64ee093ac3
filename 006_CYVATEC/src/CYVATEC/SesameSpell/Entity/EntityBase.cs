/*
 * Empty base type with only a public parameterless constructor.
 */
namespace CYVATEC.SesameSpell.Entity
{
    public class EntityBase
    {
        #region Custom

        public EntityBase() { }

        #endregion
    }
}
