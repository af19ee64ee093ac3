/*
 * Defines the duplex WCF contract for the session, sign-in, memory libraries and file libraries.
 * IClientServiceCallback is the channel on which the service pushes progress and notices back, so
 * the binding must support callbacks. GetUserType's flags tell what LoginAsync must carry. The
 * first extra is a MachineCode, whose fields match what HardwareHelper.GetHardwareInformation
 * returns. The second is a dongle result of the kind Dongle.EncryptionData produces.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using Drarinia.Core.ClientService.Model;
using Drarinia.Core.Model;
using File = Drarinia.Core.ClientService.Model.File;

namespace Drarinia.Core.ClientService.DataContract
{
    /// <summary>
    /// 客户端服务: session, account, memory libraries and file libraries. Faults arrive as
    /// FaultException&lt;T&gt; with a Drarinia.Core.Model exception as detail.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IClientServiceCallback))]
    public interface IClientService
    {
        /// <summary>
        /// Opens a session and returns its token.
        /// </summary>
        [OperationContract]
        Task<string> InitAsync();

        /// <summary>
        /// Tuple element names exist only at compile time, so the type, salt and hash are told
        /// apart by their position.
        /// </summary>
        [OperationContract]
        Task<(UserEncryptionType userEncryptionType, string salt, string passwordHash)> GetUserType(string userName);

        /// <summary>
        /// dongleEncrypted and machineCode answer the 加密狗 and 机器码 flags from GetUserType.
        /// twoLetterISOLanguageName is a code such as "en", the same kind that SetLanguageAsync
        /// takes.
        /// </summary>
        [OperationContract]
        Task<LoginResult> LoginAsync(string userName, string password, LoginApp app, DomainType type, byte[] dongleEncrypted, MachineCode machineCode, string twoLetterISOLanguageName);

        [OperationContract]
        Task SetLanguageAsync(string twoLetterISOLanguageName);

        [OperationContract]
        Task HeartbeatAsync();

        [OperationContract]
        Task ChangePasswordAsync(string oldPassword, string newPassword);

        [OperationContract]
        Task AddMemoryLibAsync(Guid domainId);

        [OperationContract]
        Task<List<Domain>> GetDomainsAsync();

        [OperationContract]
        Task<List<MemoryLib>> GetMemoryLibsAsync();

        /// <summary>
        /// Every filter and the sort flag are nullable, so each one can be sent as null, while
        /// pageIndex and pageSize are plain ints.
        /// </summary>
        [OperationContract]
        Task<PageResult<MemoryItem>> GetMemoryItemsAsync(Guid memoryLibId, string searchText, LanguageType? srcLanguageType, LanguageType? tgtLanguageType, DateTimeOffset? dateFrom, DateTimeOffset? dateTo, int pageIndex, int pageSize, bool? isCreateTimeAsc);

        [OperationContract]
        Task UpdateMemoryItemAsync(Guid memoryItemId, string srcContent, string tgtContent);

        /// <summary>
        /// UpdateMemoryItemAsync names an existing item by id, whereas this operation names a
        /// library and a language pair along with the two contents.
        /// </summary>
        [OperationContract]
        Task AddOrUpdateMemoryItemAsync(Guid memoryLibId, LanguageType srcLanguageType, LanguageType tgtLanguageType, string srcContent, string tgtContent);

        [OperationContract]
        Task DeleteMemoryLibAsync(Guid memoryLibId);

        [OperationContract]
        Task DeleteMemoryItemsAsync(List<Guid> memoryItemIds);

        [OperationContract]
        Task<PageResult<File>> GetFileLibsAsync(string searchText, FileType? fileType, int pageIndex, int pageSize, bool? isFileNameAsc, bool? isSrcLanguageAsc, bool? isCreateTimeAsc, bool? isMemoryCountAsc);

        [OperationContract]
        Task<List<FileItem>> GetFileItemsAsync(Guid fileLibId);

        [OperationContract]
        Task<int> GetMemoryItemCountFromFileLibId(Guid fileLibId);

        /// <summary>
        /// The batch form takes a domain and a file library instead of a memory library.
        /// </summary>
        [OperationContract]
        Task AddOrUpdateMemoryItemsAsync(Guid domainId, Guid fileLibId, List<MemoryItemForAdd> items);

        [OperationContract]
        Task DeleteFileLibsAsync(List<Guid> fileLibIds);

        [OperationContract]
        Task UpdateFileItemsAsync(List<UpdateFileItem> items);

        [OperationContract]
        Task LogoutAsync();

        [OperationContract]
        Task<UserWord> GetRemainWordsAsync();
    }

    /// <summary>
    /// 服务端推送: progress of the jobs of a session, and the notice that the account signed in
    /// elsewhere.
    /// </summary>
    public interface IClientServiceCallback
    {
        /// <summary>
        /// IsOneWay means the service gets no reply from the client for these callbacks.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        Task TranslateProgressAsync(TranslateProgress progress);

        [OperationContract(IsOneWay = true)]
        Task ImportMemoryLibProgressAsync(ImportMemoryLibProgress progress);

        [OperationContract(IsOneWay = true)]
        Task AccountLoginedOnOtherPlaceAsync();

        [OperationContract(IsOneWay = true)]
        Task PdfConvertProgressAsync(PdfConvertProgress progress);
    }

    /// <summary>
    /// With no explicit values, Client is 0 and Project is 1, so Client is also the default.
    /// </summary>
    public enum LoginApp
    {
        Client,
        Project
    }

    /// <summary>
    /// 用户的加密方式: what a sign-in must bring besides the password.
    /// </summary>
    [Flags]
    public enum UserEncryptionType
    {
        /// <summary>
        /// With [Flags] the values combine: 3 means both 加密狗 and 机器码, and None means the password
        /// alone.
        /// </summary>
        None = 0,
        加密狗 = 1,
        机器码 = 2
    }

    /// <summary>
    /// GetHardwareInformation returns (code, mac, name), which map onto Code, Mac and ComputerName,
    /// with the last two in a different order.
    /// </summary>
    public class MachineCode
    {
        public string Code { get; set; }
        public string ComputerName { get; set; }
        public string Mac { get; set; }
    }

    public class LoginResult
    {
        public LoginResultType Type { get; set; }
        public UserType UserType { get; set; }
        public DateTimeOffset? DateDue { get; set; }
    }
}
