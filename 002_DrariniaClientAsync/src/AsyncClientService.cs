/*
 * Implements IClientService as a thin asynchronous facade over the remote client proxy. Every
 * method reads ClientManager.Proxy when it is called and returns the proxy's Task unchanged,
 * without awaiting it. The result or failure of each remote operation therefore reaches the caller
 * only through that Task. The class adds no caching, retries or argument checks of its own.
 */
using Drarinia.Core.ClientService.DataContract;
using Drarinia.Core.ClientService.Model;
using System;
using System.Collections.Generic;
using Drarinia.Core.ClientService.Client;
using Drarinia.Client.Service.WcfService;
using System.Threading.Tasks;
using Drarinia.Core.Model;

namespace Drarinia.Client.Async
{
    public class AsyncClientService : IClientService
    {
        private LocalClientService serviceImp = new LocalClientService();

        /// <summary>
        /// The method is not marked async, so an exception thrown synchronously by the proxy call
        /// escapes at call time rather than inside the returned Task. The same holds for every
        /// pass-through method in this class.
        /// </summary>
        public Task<string> InitAsync()
        {
            return ClientManager.Proxy.InitAsync();
        }

        /// <summary>
        /// The app argument is always LoginApp.Project here; the overload at the end of the class
        /// lets the caller choose it. The dongle bytes, machine code and language name are
        /// forwarded as given, null included.
        /// </summary>
        public Task<LoginResult> LoginAsync(string userName, string password,  DomainType type,  byte[] dongleEncrypted, MachineCode machineCode, string twoLetterISOLanguageName)
        {
            return ClientManager.Proxy.LoginAsync(userName, password, LoginApp.Project, type, dongleEncrypted, machineCode, twoLetterISOLanguageName);
        }

        /// <summary>
        /// Returns the user's encryption type, salt and password hash as a named tuple, taken
        /// straight from the proxy.
        /// </summary>
        public Task<(UserEncryptionType userEncryptionType, string salt, string passwordHash)> GetUserType(string userName)
        {
            return ClientManager.Proxy.GetUserType(userName);
        }

        public Task SetLanguageAsync(string twoLetterISOLanguageName)
        {
            return ClientManager.Proxy.SetLanguageAsync(twoLetterISOLanguageName);
        }

        /// <summary>
        /// There is no timer or repetition here; each call forwards exactly one heartbeat request.
        /// </summary>
        public Task HeartbeatAsync()
        {
            return ClientManager.Proxy.HeartbeatAsync();
        }

        public Task ChangePasswordAsync(string oldPassword, string newPassword)
        {
            return ClientManager.Proxy.ChangePasswordAsync(oldPassword, newPassword);
        }

        public Task AddMemoryLibAsync(Guid domainId)
        {
            return ClientManager.Proxy.AddMemoryLibAsync(domainId);
        }

        public Task<List<Domain>> GetDomainsAsync()
        {
            return ClientManager.Proxy.GetDomainsAsync();
        }

        public Task<List<MemoryLib>> GetMemoryLibsAsync()
        {
            return ClientManager.Proxy.GetMemoryLibsAsync();
        }

        /// <summary>
        /// Unset nullable filters and the nullable sort flag reach the proxy as null. pageIndex and
        /// pageSize are not range-checked here, so a pageSize of 0, for example, is passed on
        /// unchanged.
        /// </summary>
        public Task<PageResult<MemoryItem>> GetMemoryItemsAsync(Guid memoryLibId, string searchText, LanguageType? srcLanguageType, LanguageType? tgtLanguageType, DateTimeOffset? dateFrom, DateTimeOffset? dateTo, int pageIndex, int pageSize, bool? isCreateTimeAsc)
        {
            return ClientManager.Proxy.GetMemoryItemsAsync(memoryLibId, searchText, srcLanguageType, tgtLanguageType, dateFrom, dateTo, pageIndex, pageSize, isCreateTimeAsc);
        }

        public Task UpdateMemoryItemAsync(Guid memoryItemId, string srcContent, string tgtContent)
        {
            return ClientManager.Proxy.UpdateMemoryItemAsync(memoryItemId, srcContent, tgtContent);
        }

        /// <summary>
        /// UpdateMemoryItemAsync addresses an existing item by its id, while this method addresses
        /// a library and a language pair. Whether it adds or updates is decided behind the proxy.
        /// </summary>
        public Task AddOrUpdateMemoryItemAsync(Guid memoryLibId, LanguageType srcLanguageType, LanguageType tgtLanguageType, string srcContent, string tgtContent)
        {
            return ClientManager.Proxy.AddOrUpdateMemoryItemAsync(memoryLibId, srcLanguageType, tgtLanguageType, srcContent, tgtContent);
        }

        public Task DeleteMemoryLibAsync(Guid memoryLibId)
        {
            return ClientManager.Proxy.DeleteMemoryLibAsync(memoryLibId);
        }

        /// <summary>
        /// The id list is forwarded as the same object; an empty or null list is not intercepted
        /// here.
        /// </summary>
        public Task DeleteMemoryItemsAsync(List<Guid> memoryItemIds)
        {
            return ClientManager.Proxy.DeleteMemoryItemsAsync(memoryItemIds);
        }

        /// <summary>
        /// The four nullable sort flags are forwarded independently, and this method does not
        /// require that only one of them be set.
        /// </summary>
        public Task<PageResult<Core.ClientService.Model.File>> GetFileLibsAsync(string searchText, FileType? fileType, int pageIndex, int pageSize, bool? isFileNameAsc, bool? isSrcLanguageAsc, bool? isCreateTimeAsc, bool? isMemoryCountAsc)
        {
            return ClientManager.Proxy.GetFileLibsAsync(searchText, fileType, pageIndex, pageSize, isFileNameAsc, isSrcLanguageAsc, isCreateTimeAsc, isMemoryCountAsc);
        }

        public Task<List<FileItem>> GetFileItemsAsync(Guid fileLibId)
        {
            return ClientManager.Proxy.GetFileItemsAsync(fileLibId);
        }

        public Task<int> GetMemoryItemCountFromFileLibId(Guid fileLibId)
        {
            return ClientManager.Proxy.GetMemoryItemCountFromFileLibId(fileLibId);
        }

        /// <summary>
        /// The whole batch goes to the proxy in one call, keyed by both the domain id and the file
        /// library id.
        /// </summary>
        public Task AddOrUpdateMemoryItemsAsync(Guid domainId, Guid fileLibId, List<MemoryItemForAdd> items)
        {
            return ClientManager.Proxy.AddOrUpdateMemoryItemsAsync(domainId, fileLibId, items);
        }

        public Task DeleteFileLibsAsync(List<Guid> fileLibIds)
        {
            return ClientManager.Proxy.DeleteFileLibsAsync(fileLibIds);
        }

        public Task UpdateFileItemsAsync(List<UpdateFileItem> items)
        {
            return ClientManager.Proxy.UpdateFileItemsAsync(items);
        }

        public Task LogoutAsync()
        {
            return ClientManager.Proxy.LogoutAsync();
        }

        public Task<UserWord> GetRemainWordsAsync()
        {
            return ClientManager.Proxy.GetRemainWordsAsync();
        }

        /// <summary>
        /// This is the general form; the other LoginAsync overload is equivalent to calling this
        /// one with LoginApp.Project.
        /// </summary>
        public Task<LoginResult> LoginAsync(string userName, string password, LoginApp app, DomainType type, byte[] dongleEncrypted, MachineCode machineCode, string twoLetterISOLanguageName)
        {
            return ClientManager.Proxy.LoginAsync(userName, password, app, type, dongleEncrypted, machineCode, twoLetterISOLanguageName);
        }
    }
}
