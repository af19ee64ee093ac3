/*
 * Defines a WCF service contract exposing one asynchronous operation taking a source path and
 * Guid.
 */
using System.ServiceModel;
using System.Threading.Tasks;

namespace Drarinia.Core.ClientService.DataContract {
    [ServiceContract]
    public interface IHttpTranslateService {
        /// <summary>
        /// Without OperationContract, WCF would not expose this method to clients.
        /// </summary>
        [OperationContract]
        Task ImportMemoryLibAsync(string srcFullPath, System.Guid memoryLibId);
    }
}
