// Part of the translation-server stand-in: one client connection of IClientService, with the
// session its InitAsync opens.
using Drarinia.Core.ClientService.DataContract;
using Drarinia.Core.ClientService.Model;
using Drarinia.Core.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using File = Drarinia.Core.ClientService.Model.File;

namespace TranslationServer
{
    internal class ClientChannel : IClientService, IDisposable
    {
        private readonly Server _server;
        private readonly IClientServiceCallback _callback;
        private Session _session;

        public ClientChannel(Server server, IClientServiceCallback callback)
        {
            _server = server;
            _callback = callback;
        }

        /// <summary>
        /// Every call runs on the pool, as a remote call does, and never on the caller's context.
        /// </summary>
        private static Task<T> Run<T>(Func<T> call) => Task.Run(call);

        private static Task Run(Action call) => Task.Run(call);

        private Session Session => _session != null && !_session.Ended ? _session : throw Server.Fault(new UserNotLoginedException());

        private Account User => Session.User ?? throw Server.Fault(new UserNotLoginedException());

        public Task<string> InitAsync() => Run(() => (_session = _server.NewSession(_callback)).Token);

        public Task<(UserEncryptionType userEncryptionType, string salt, string passwordHash)> GetUserType(string userName) => Run(() =>
        {
            if (string.IsNullOrEmpty(userName))
                throw Server.Fault(new UserNameIsNullException());
            var account = _server.Accounts.FirstOrDefault(a => a.UserName == userName);
            if (account == null)
                return (UserEncryptionType.None, (string)null, (string)null);
            return (account.EncryptionType, account.UserName, Guid.NewGuid().ToString("N"));
        });

        public Task<LoginResult> LoginAsync(string userName, string password, LoginApp app, DomainType type, byte[] dongleEncrypted, MachineCode machineCode, string twoLetterISOLanguageName) => Run(() =>
        {
            var result = _server.Login(Session, userName, password, dongleEncrypted, machineCode);
            Session.Language = twoLetterISOLanguageName;
            return result;
        });

        public Task SetLanguageAsync(string twoLetterISOLanguageName) => Run(() => { Session.Language = twoLetterISOLanguageName; });

        public Task HeartbeatAsync() => Run(() => { _ = Session; });

        public Task ChangePasswordAsync(string oldPassword, string newPassword) => Run(() =>
        {
            var user = User;
            if (user.Password != oldPassword)
                throw Server.Fault(new PasswordIsWrongException());
            if (string.IsNullOrEmpty(newPassword))
                throw Server.Fault(new PasswordIsNullException());
            if (newPassword.Length < 6 || newPassword.Length > 16)
                throw Server.Fault(new PasswordLengthException());
            if (newPassword.Any(c => c < '!' || c > '~'))
                throw Server.Fault(new PasswordHasInvalidCharException());
            if (!Regex.IsMatch(newPassword, RegConst.Password))
                throw Server.Fault(new PasswordMustHasOneCharException());
            user.Password = newPassword;
        });

        public Task LogoutAsync() => Run(() => { Session.User = null; });

        public Task<UserWord> GetRemainWordsAsync() => Run(() => new UserWord { RemainWords = User.RemainWords, RemainPdfPages = User.RemainPdfPages, DateDue = User.DateDue });

        public Task<List<Domain>> GetDomainsAsync() => Run(() => { _ = User; return _server.Domains.ToList(); });

        public Task AddMemoryLibAsync(Guid domainId) => Run(() =>
        {
            var user = User;
            var domain = Flatten(_server.Domains).FirstOrDefault(d => d.Id == domainId) ?? throw new FaultException($"Domain {domainId} does not exist.");
            lock (_server.Lock)
            {
                if (user.MemoryLibs.Any(l => l.DomainId == domainId))
                    throw Server.Fault(new MemoryLibAlreadyExistException());
                user.MemoryLibs.Add(new MemoryLibEntry { DomainId = domainId, Lib = new MemoryLib { Id = Guid.NewGuid(), Name = domain.Content } });
            }
        });

        internal static IEnumerable<Domain> Flatten(IEnumerable<Domain> domains) => domains.SelectMany(d => new[] { d }.Concat(Flatten(d.Domains ?? new List<Domain>())));

        public Task<List<MemoryLib>> GetMemoryLibsAsync() => Run(() =>
        {
            lock (_server.Lock)
                return User.MemoryLibs.Select(l => new MemoryLib
                {
                    Id = l.Lib.Id,
                    Name = l.Lib.Name,
                    Directions = l.Items.GroupBy(i => (i.SrcLanguageType, i.TgtLanguageType))
                        .Select(g => new TranslateDirection { SrcLanguageType = g.Key.SrcLanguageType, TgtLanguageType = g.Key.TgtLanguageType, Count = g.Count() }).ToList()
                }).ToList();
        });

        private MemoryLibEntry Lib(Guid memoryLibId) => User.MemoryLibs.FirstOrDefault(l => l.Lib.Id == memoryLibId) ?? throw new FaultException($"Memory library {memoryLibId} does not exist.");

        public Task<PageResult<MemoryItem>> GetMemoryItemsAsync(Guid memoryLibId, string searchText, LanguageType? srcLanguageType, LanguageType? tgtLanguageType, DateTimeOffset? dateFrom, DateTimeOffset? dateTo, int pageIndex, int pageSize, bool? isCreateTimeAsc) => Run(() =>
        {
            lock (_server.Lock)
            {
                var found = Lib(memoryLibId).Items.Where(i =>
                    (string.IsNullOrEmpty(searchText) || i.SrcContent.Contains(searchText) || i.TgtContent.Contains(searchText))
                    && (srcLanguageType == null || i.SrcLanguageType == srcLanguageType)
                    && (tgtLanguageType == null || i.TgtLanguageType == tgtLanguageType)
                    && (dateFrom == null || i.CreateTime >= dateFrom)
                    && (dateTo == null || i.CreateTime <= dateTo));
                found = isCreateTimeAsc == true ? found.OrderBy(i => i.CreateTime) : found.OrderByDescending(i => i.CreateTime);
                return Page(found.ToList(), pageIndex, pageSize);
            }
        });

        /// <summary>
        /// pageIndex counts from 1, as the client's local store does.
        /// </summary>
        private static PageResult<T> Page<T>(List<T> all, int pageIndex, int pageSize) => new PageResult<T> { TotalCount = all.Count, Result = all.Skip((Math.Max(pageIndex, 1) - 1) * pageSize).Take(pageSize).ToList() };

        public Task UpdateMemoryItemAsync(Guid memoryItemId, string srcContent, string tgtContent) => Run(() =>
        {
            lock (_server.Lock)
            {
                var item = User.MemoryLibs.SelectMany(l => l.Items).FirstOrDefault(i => i.Id == memoryItemId) ?? throw new FaultException($"Memory item {memoryItemId} does not exist.");
                item.SrcContent = srcContent;
                item.TgtContent = tgtContent;
            }
        });

        public Task AddOrUpdateMemoryItemAsync(Guid memoryLibId, LanguageType srcLanguageType, LanguageType tgtLanguageType, string srcContent, string tgtContent) => Run(() =>
        {
            lock (_server.Lock)
            {
                if (!AddOrUpdate(Lib(memoryLibId), srcLanguageType, tgtLanguageType, srcContent, tgtContent))
                    throw Server.Fault(new MemoryItemAlreadyExistException());
            }
        });

        /// <summary>
        /// Adds the pair, or gives a stored source sentence its new translation; false when the
        /// very pair is stored already.
        /// </summary>
        internal static bool AddOrUpdate(MemoryLibEntry lib, LanguageType src, LanguageType tgt, string srcContent, string tgtContent)
        {
            var item = lib.Items.FirstOrDefault(i => i.SrcLanguageType == src && i.TgtLanguageType == tgt && i.SrcContent == srcContent);
            if (item == null)
                lib.Items.Add(new MemoryItem { Id = Guid.NewGuid(), CreateTime = DateTimeOffset.Now, SrcLanguageType = src, TgtLanguageType = tgt, SrcContent = srcContent, TgtContent = tgtContent });
            else if (item.TgtContent == tgtContent)
                return false;
            else
                item.TgtContent = tgtContent;
            return true;
        }

        public Task DeleteMemoryLibAsync(Guid memoryLibId) => Run(() =>
        {
            lock (_server.Lock)
                User.MemoryLibs.Remove(Lib(memoryLibId));
        });

        public Task DeleteMemoryItemsAsync(List<Guid> memoryItemIds) => Run(() =>
        {
            lock (_server.Lock)
                User.MemoryLibs.ForEach(l => l.Items.RemoveAll(i => memoryItemIds.Contains(i.Id)));
        });

        public Task<PageResult<File>> GetFileLibsAsync(string searchText, FileType? fileType, int pageIndex, int pageSize, bool? isFileNameAsc, bool? isSrcLanguageAsc, bool? isCreateTimeAsc, bool? isMemoryCountAsc) => Run(() =>
        {
            lock (_server.Lock)
            {
                var files = User.FileLibs.Select(f => f.File)
                    .Where(f => (string.IsNullOrEmpty(searchText) || f.Name.Contains(searchText)) && (fileType == null || f.FileType == fileType));
                if (isFileNameAsc != null)
                    files = isFileNameAsc.Value ? files.OrderBy(f => f.Name) : files.OrderByDescending(f => f.Name);
                else if (isSrcLanguageAsc != null)
                    files = isSrcLanguageAsc.Value ? files.OrderBy(f => f.SrcLanguageType.ToString()) : files.OrderByDescending(f => f.SrcLanguageType.ToString());
                else if (isMemoryCountAsc != null)
                    files = isMemoryCountAsc.Value ? files.OrderBy(f => f.MemoryCount) : files.OrderByDescending(f => f.MemoryCount);
                else
                    files = isCreateTimeAsc == true ? files.OrderBy(f => f.CreateTime) : files.OrderByDescending(f => f.CreateTime);
                return Page(files.ToList(), pageIndex, pageSize);
            }
        });

        private FileLibEntry FileLib(Guid fileLibId) => User.FileLibs.FirstOrDefault(f => f.File.Id == fileLibId) ?? throw new FaultException($"File library {fileLibId} does not exist.");

        public Task<List<FileItem>> GetFileItemsAsync(Guid fileLibId) => Run(() =>
        {
            lock (_server.Lock)
                return FileLib(fileLibId).Items.OrderBy(i => i.Seq).ToList();
        });

        public Task<int> GetMemoryItemCountFromFileLibId(Guid fileLibId) => Run(() =>
        {
            lock (_server.Lock)
                return FileLib(fileLibId).File.MemoryCount;
        });

        /// <summary>
        /// Adds the pairs, in the file's languages, to the memory library of the domain (made
        /// when the account has none), and counts them for the file.
        /// </summary>
        public Task AddOrUpdateMemoryItemsAsync(Guid domainId, Guid fileLibId, List<MemoryItemForAdd> items) => Run(() =>
        {
            var domain = Flatten(_server.Domains).FirstOrDefault(d => d.Id == domainId) ?? throw new FaultException($"Domain {domainId} does not exist.");
            lock (_server.Lock)
            {
                var file = FileLib(fileLibId).File;
                var lib = User.MemoryLibs.FirstOrDefault(l => l.DomainId == domainId);
                if (lib == null)
                    User.MemoryLibs.Add(lib = new MemoryLibEntry { DomainId = domainId, Lib = new MemoryLib { Id = Guid.NewGuid(), Name = domain.Content } });
                file.MemoryCount += items.Count(i => AddOrUpdate(lib, file.SrcLanguageType, file.TgtLanguageType, i.SrcContent, i.TgtContent));
            }
        });

        public Task DeleteFileLibsAsync(List<Guid> fileLibIds) => Run(() =>
        {
            lock (_server.Lock)
                User.FileLibs.RemoveAll(f => fileLibIds.Contains(f.File.Id));
        });

        public Task UpdateFileItemsAsync(List<UpdateFileItem> items) => Run(() =>
        {
            lock (_server.Lock)
                foreach (var item in User.FileLibs.SelectMany(f => f.Items).Join(items, i => i.Id, u => u.Id, (i, u) => (i, u)))
                    item.i.TgtContent = item.u.TgtContent;
        });

        /// <summary>
        /// Closing the connection ends its session.
        /// </summary>
        public void Dispose()
        {
            if (_session != null)
                _server.EndSession(_session);
        }
    }
}
