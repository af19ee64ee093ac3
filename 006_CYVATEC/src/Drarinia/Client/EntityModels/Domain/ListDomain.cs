/*
 * Wraps a list of domain records together with the result fields inherited from BaseResult.
 */
using Drarinia.Client.EntityModels.Login;
using System.Collections.Generic;

namespace Drarinia.Client.EntityModels.Domain
{
    public class ListDomain: BaseResult
    {
        public List<TbDomain> DomainList { get; set; }
    }
}
