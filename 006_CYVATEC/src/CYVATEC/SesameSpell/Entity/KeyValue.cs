/*
 * Two plain pair types: KeyValue maps one string key to one string, while KeyValueObj maps one key
 * to a list of strings.
 */
namespace CYVATEC.SesameSpell.Entity
{
    using System.Collections.Generic;

    #region KeyValue

    /// <summary>
    /// KeyValue
    /// </summary>
    public partial class KeyValue
    {
        public KeyValue() { }

        public string Key { get; set; }
        public string Value { get; set; }      
    }
    #endregion KeyValue


    #region KeyValueObj

    /// <summary>
    /// KeyValue
    /// </summary>
    public partial class KeyValueObj
    {
        public KeyValueObj() { }

        public string Key { get; set; }
        /// <summary>
        /// Value starts null, so a list must be assigned before anything is added.
        /// </summary>
        public List<string> Value { get; set; }    
    }
    #endregion KeyValueObj
}
