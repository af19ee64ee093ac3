// Stand-in for the translation server (the maker's server cannot be had): it serves the
// project's own contracts IClientService and IFileService over the Lib.Wcf.Client stand-in's
// TCP transport, and calls back through IClientServiceCallback. Whoever starts it (a test, or
// its console program with a data file) supplies the accounts and domains; everything else is
// kept in memory and computed from what the clients send.
using Drarinia.Core.ClientService.DataContract;
using Drarinia.Core.ClientService.Model;
using Drarinia.Core.Model;
using Lib.Wcf.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;

namespace TranslationServer
{
    /// <summary>
    /// An account of the server: its password, what a sign-in must bring besides it, and its
    /// word quota.
    /// </summary>
    public class Account
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public UserEncryptionType EncryptionType { get; set; }
        public UserType UserType { get; set; }
        public bool IsLocked { get; set; }
        public int RemainWords { get; set; }
        public int RemainPdfPages { get; set; }
        public DateTimeOffset? DateDue { get; set; }

        /// <summary>
        /// How many machines an account bound to its machine code may use.
        /// </summary>
        public int MachineCodeLimit { get; set; } = 1;

        public List<MachineCode> MachineCodes { get; } = new List<MachineCode>();

        internal List<MemoryLibEntry> MemoryLibs { get; } = new List<MemoryLibEntry>();
        internal List<FileLibEntry> FileLibs { get; } = new List<FileLibEntry>();
    }

    internal class MemoryLibEntry
    {
        public MemoryLib Lib { get; set; }
        public Guid DomainId { get; set; }
        public List<MemoryItem> Items { get; } = new List<MemoryItem>();
    }

    internal class FileLibEntry
    {
        public File File { get; set; }
        public List<FileItem> Items { get; set; }

        /// <summary>
        /// The uploaded file, kept as it came for files whose text is not read here.
        /// </summary>
        public byte[] Original { get; set; }
    }

    internal class Session
    {
        public string Token { get; } = Guid.NewGuid().ToString("N");
        public IClientServiceCallback Callback { get; set; }
        public Account User { get; set; }
        public bool Ended { get; set; }
        public string Language { get; set; }
        public HashSet<Guid> Cancelled { get; } = new HashSet<Guid>();
    }

    public partial class Server
    {
        private readonly object _lock = new object();
        private readonly List<Session> _sessions = new List<Session>();
        private string _ip;
        private int _port;

        public List<Account> Accounts { get; } = new List<Account>();

        /// <summary>
        /// The domain tree that memory libraries are made for.
        /// </summary>
        public List<Domain> Domains { get; } = new List<Domain>();

        public void Start(string ip, int port)
        {
            _ip = ip;
            _port = port;
            ServiceRegistry.Register(ip, port, Open);
        }

        /// <summary>
        /// Stops listening and ends every session, as a server going down does.
        /// </summary>
        public void Stop()
        {
            ServiceRegistry.Unregister(_ip, _port);
            lock (_lock)
            {
                _sessions.ForEach(s => s.Ended = true);
                _sessions.Clear();
            }
        }

        private object Open(Type contract, object callback)
        {
            if (contract == typeof(IClientService))
                return new ClientChannel(this, (IClientServiceCallback)callback);
            if (contract == typeof(IFileService))
                return new FileChannel(this);
            return null;
        }

        internal Session NewSession(IClientServiceCallback callback)
        {
            var session = new Session { Callback = callback };
            lock (_lock)
                _sessions.Add(session);
            return session;
        }

        internal void EndSession(Session session)
        {
            lock (_lock)
            {
                session.Ended = true;
                _sessions.Remove(session);
            }
        }

        internal Session FindSession(string token)
        {
            lock (_lock)
                return _sessions.FirstOrDefault(s => s.Token == token && !s.Ended) ?? throw Fault(new UserNotLoginedException());
        }

        /// <summary>
        /// Checks a sign-in; on success the session belongs to the account, and an earlier
        /// session of the same account is told it was signed in elsewhere and ended.
        /// </summary>
        internal LoginResult Login(Session session, string userName, string password, byte[] dongleEncrypted, MachineCode machineCode)
        {
            if (string.IsNullOrEmpty(userName))
                throw Fault(new UserNameIsNullException());
            if (string.IsNullOrEmpty(password))
                throw Fault(new PasswordIsNullException());
            Session other;
            LoginResult result;
            lock (_lock)
            {
                var account = Accounts.FirstOrDefault(a => a.UserName == userName) ?? throw Fault(new UserNameDoNotExistException());
                if (account.IsLocked)
                    throw Fault(new UserNameLockedException());
                if (account.Password != password)
                    throw Fault(new UserNameOrPasswordIsWrongException());
                if (account.DateDue < DateTimeOffset.Now)
                    throw Fault(new DueDateIsExpiredException { DueDate = account.DateDue });
                CheckEncryption(account, dongleEncrypted, machineCode);
                other = _sessions.FirstOrDefault(s => s != session && s.User == account);
                if (other != null)
                    other.Ended = true;
                _sessions.Remove(other);
                session.User = account;
                result = new LoginResult { Type = LoginResultType.Ok, UserType = account.UserType, DateDue = account.DateDue };
            }
            if (other != null)
                Task.Run(() => other.Callback?.AccountLoginedOnOtherPlaceAsync());
            return result;
        }

        /// <summary>
        /// No dongle can be checked here, so an account that needs one is refused unless it may
        /// also sign in with a machine code that fits.
        /// </summary>
        private static void CheckEncryption(Account account, byte[] dongleEncrypted, MachineCode machineCode)
        {
            bool dongle = account.EncryptionType.HasFlag(UserEncryptionType.加密狗);
            bool machine = account.EncryptionType.HasFlag(UserEncryptionType.机器码);
            bool machineFits = machine && MachineCodeFits(account, machineCode);
            if (dongle && !machineFits)
                throw machine ? (Exception)Fault(new DongleValidateAndMachineCodeOverLimitException()) : Fault(new DongleValidateException());
            if (machine && !machineFits)
                throw Fault(new MachineCodeOverLimitException());
        }

        /// <summary>
        /// A machine already bound to the account, or a new one while the limit allows it.
        /// </summary>
        private static bool MachineCodeFits(Account account, MachineCode machineCode)
        {
            if (string.IsNullOrEmpty(machineCode?.Code))
                return false;
            if (account.MachineCodes.Any(m => m.Code == machineCode.Code))
                return true;
            if (account.MachineCodes.Count >= account.MachineCodeLimit)
                return false;
            account.MachineCodes.Add(machineCode);
            return true;
        }

        internal static FaultException<T> Fault<T>(T detail) where T : Exception
        {
            return new FaultException<T>(detail, new FaultReason(typeof(T).Name));
        }

        internal object Lock => _lock;
    }
}
