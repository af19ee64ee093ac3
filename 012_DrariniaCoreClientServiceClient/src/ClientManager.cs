/*
 * Static client for a remote service, built on two proxies: a NetTcp duplex proxy for calls and
 * server callbacks, and a BasicHttp proxy for file transfer. Init must run before Connect, which
 * builds both proxies and wires their events; the shared connected state turns true only once both
 * report connected, and the client proxy first fetches a session token that every file request and
 * cancel call carries. File operations upload a source stream, receive a zip stream back, download
 * it into a per-job temp folder, extract it and copy the result into the caller's folder. Server
 * progress arrives through the static events of ClientServiceCallback, and each call filters it by
 * its message id.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Threading.Tasks;
using Drarinia.Core.ClientService.DataContract;
using Drarinia.Core.Model;
using Lib.Base;
using Lib.Log;
using Lib.Transfer;
using Lib.Wcf.Client;

namespace Drarinia.Core.ClientService.Client
{
    public static class ClientManager
    {
        private static readonly LogWrapper Log = new LogWrapper("ClientProxy");
        /// <summary>
        /// Session token from InitAsync, set each time the client proxy connects; it stays null
        /// until then and is copied into every file-operation parameter and cancel request.
        /// </summary>
        private static string _token;
        private static string _loginUserName;
        private static string _ip;
        private static int _port;
        /// <summary>
        /// Root under which per-job working folders are made; set by Init, falling back to the
        /// Personal folder.
        /// </summary>
        private static string _tempFolder;
        private static ClientResetProxy<IClientService> _clientProxy;
        private static ClientResetProxy<IFileService> _fileProxy;
        /// <summary>
        /// Guarded by LockObjIsConnected; written only through the IsConnected setter, read
        /// directly by IsLogin.
        /// </summary>
        private static bool _isConnected;
        private static readonly object LockObjIsConnected = new object();
        public static event EventHandler Connected;
        public static event EventHandler DisConnected;
        public static event EventHandler AccountLoginedOnOtherPlace;

        public static IClientService Proxy => _clientProxy.Proxy;

        /// <summary>
        /// Setter only: the compare-and-set runs under the lock, so Connected or DisConnected is
        /// raised only on a real change of state, and the events fire after the lock is released.
        /// </summary>
        public static bool IsConnected
        {
            set
            {
                lock (LockObjIsConnected)
                {
                    if (_isConnected == value) return;
                    _isConnected = value;
                }

                if (value)
                    OnConnected();
                else
                    OnDisConnected();
            }
        }

        /// <summary>
        /// Probes the client proxy first, then the file proxy; both proxies are null until Connect
        /// has run.
        /// </summary>
        public static async Task Check()
        {
            await _clientProxy.Check();
            await _fileProxy.Check();
        }

        /// <summary>
        /// Only stores settings and opens no connection; a null or empty tempFolder falls back to
        /// the user's Personal folder.
        /// </summary>
        public static void Init(string ip, int port, string tempFolder)
        {
            Log.Info($"ClientManager Init start. {ip}, {tempFolder}");
            _ip = ip;
            _port = port;
            if (string.IsNullOrEmpty(tempFolder))
                _tempFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            else _tempFolder = tempFolder;
            Log.Info("ClientManager Init end");
        }

        public static void Connect()
        {
            Log.Info("Close before Connect, start.");
            // Disposing any previous proxies first lets Connect also serve as a reconnect, so old
            // and new proxies are never live together.
            Close();
            Log.Info("Connect, start.");

            // The ClientServiceCallback instance receives server callbacks on this duplex NetTcp
            // channel. Its Connected handler fetches the token before checking whether both
            // proxies are up.
            _clientProxy = new ClientResetProxy<IClientService>(_ip, ClientBindingType.NetTcp,
                new ClientServiceCallback(), _port);
            _clientProxy.Heartbeat += ClientProxyHeartbeat;
            _clientProxy.Connected += ClientProxyConnected;
            _clientProxy.DisConnected += InvokeDisConnected;

            // The file proxy has no callback object; its Connected goes straight to
            // InvokeConnected, and either proxy dropping raises DisConnected.
            _fileProxy = new ClientResetProxy<IFileService>(_ip, ClientBindingType.BasicHttp, null, _port);
            _fileProxy.Connected += InvokeConnected;
            _fileProxy.DisConnected += InvokeDisConnected;

            // Whichever proxy reports connected second is the one that flips IsConnected to true.
            _clientProxy.Connect();
            _fileProxy.Connect();
            Log.Info("Connect end.");
        }

        public static void Close()
        {
            Log.Info("Close, start.");
            _clientProxy?.Dispose();
            _fileProxy?.Dispose();

            Log.Info("Close, end.");
        }

        /// <summary>
        /// Asks the server which protection the user needs (dongle, machine code, both or neither),
        /// then sends the matching proof with the credentials.
        /// </summary>
        public static async Task<LoginResult> LoginAsync(string userName, string password, LoginApp app,
            DomainType type = DomainType.谷歌专用, string twoLetterISOLanguageName = null)
        {
            (UserEncryptionType encryptionType, string folder, string random) = await Proxy.GetUserType(userName);
            byte[] encryptionData = null;
            MachineCode machineCode = null;
            // With both flags, a failure in Dongle.EncryptionData is swallowed and login goes
            // ahead with null encryptionData plus the machine code. In the dongle-only branch the
            // same exception propagates to the caller.
            if (encryptionType.HasFlag(UserEncryptionType.加密狗) && encryptionType.HasFlag(UserEncryptionType.机器码))
            {
                try
                {
                    encryptionData = Dongle.EncryptionData(random, folder);
                }
                catch
                {
                }

                (string code, string mac, string name) = HardwareHelper.GetHardwareInformation();

                machineCode = new MachineCode
                {
                    Code = code,
                    ComputerName = name,
                    Mac = mac
                };
            }
            else if (encryptionType.HasFlag(UserEncryptionType.加密狗))
            {
                encryptionData = Dongle.EncryptionData(random, folder);
            }
            else if (encryptionType.HasFlag(UserEncryptionType.机器码))
            {
                (string code, string mac, string name) = HardwareHelper.GetHardwareInformation();

                machineCode = new MachineCode
                {
                    Code = code,
                    ComputerName = name,
                    Mac = mac
                };
            }

            var result = await Proxy.LoginAsync(userName, password, app, type, encryptionData, machineCode,
                twoLetterISOLanguageName);
            // Remembered for IsLogin once the call returns without throwing; the LoginResult
            // itself is not inspected here.
            _loginUserName = userName;
            return result;
        }

        /// <summary>
        /// Whether this user is the one signed in on the current connection.
        /// </summary>
        public static Task<bool> IsLogin(string userName, string password)
        {
            // The password is not compared; the answer is true only while connected and the name
            // matches the one last passed to LoginAsync.
            return Task.FromResult(_isConnected && _loginUserName == userName);
        }

        /// <summary>
        /// The service offers no version query (the updater asks the update server), so the
        /// answer is always "no newer version": code 0 with no version and no download.
        /// </summary>
        public static Task<(long, string, string)> GetServerVersion(LanguageType languageType, string userName,
            string password, DomainType domainType, object user)
        {
            return Task.FromResult((0L, string.Empty, string.Empty));
        }

        /// <summary>
        /// The service keeps no versions of a module's files, so there is no next version.
        /// </summary>
        public static Task<string> GetNextVersion(string module, string sourceFileName, string userName, string password)
        {
            return Task.FromResult<string>(null);
        }

        /// <summary>
        ///     翻译文件
        /// </summary>
        /// <param name="messageId">消息Id</param>
        /// <param name="srcFullPath">源文件全文件名</param>
        /// <param name="tgtDir">目标文件目录全名</param>
        /// <param name="srcLanguageType">原文语言类型</param>
        /// <param name="tgtLanguageType">译文语言类型</param>
        /// <param name="isBilingual">是否双语</param>
        /// <param name="isSrcBefore">是否双语时原译文前后排列</param>
        /// <param name="prog">进度</param>
        /// <param name="token">取消任务</param>
        /// <returns>Tgt文件全名</returns>
        public static async Task<string> TranslateFileAsync(Guid messageId, bool isDetectSrcLanguage, string srcFullPath,
            string tgtDir, TgtFileTypeForPdfOrImage tgtFileTypeForPdfOrImage, LanguageType srcLanguageType,
            LanguageType tgtLanguageType, bool isBilingual = false, bool? isSrcBefore = null, string engineType = null,
            bool isSaveDebugXlsx = false, bool isPreviewVer = false, Action<TranslateProgress> prog = null,
            CancellationToken token = new CancellationToken())
        {
            // The progress event is static and carries progress for every running job, so this
            // handler forwards only entries whose MessageId matches this call.
            void OnClientServiceCallbackOnTranslateProgress(object s, EventArgsT<TranslateProgress> e)
            {
                if (e.Value.MessageId == messageId) prog?.Invoke(e.Value);
            }

            // Only the bare file name goes to the server; the file content travels as the Stream
            // set below.
            var param = new TranslateFileParam
            {
                MessageId = messageId,
                Token = _token,
                FileName = Path.GetFileName(srcFullPath),
                SrcLanguageType = srcLanguageType,
                TgtLanguageType = tgtLanguageType,
                IsBilingual = isBilingual,
                IsSrcBefore = isSrcBefore,
                IsSaveDebugXlsx = isSaveDebugXlsx,
                TranslateEngineType = engineType,
                IsDetectSrcLanguage = isDetectSrcLanguage,
                IsPreviewVer = isPreviewVer,
                TgtFileTypeForPdfOrImage = tgtFileTypeForPdfOrImage
            };

            // Starts as a default registration so the finally block can dispose it even if
            // Register was never reached.
            var reg = default(CancellationTokenRegistration);
            try
            {
                // Subscribed before the upload starts, so server progress sent during the upload
                // is not missed.
                ClientServiceCallback.TranslateProgress += OnClientServiceCallbackOnTranslateProgress;
                // Cancelling the token sends CancelAsync for this message id with the current
                // session token; the returned task is not awaited.
                reg = token.Register(() => _fileProxy.Proxy.CancelAsync(_token, messageId));

                string temp;
                string download;
                string tgtFileName;
                // FileShare.ReadWrite lets the upload proceed while another program holds the file
                // open. The stream stays open until the server has returned its result.
                using (param.Stream = File.Open(srcFullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    param.StreamLength = param.Stream.Length;
                    FileResult res = await _fileProxy.Proxy.TranslateFileAsync(param);
                    using (res.Stream)
                    {
                        tgtFileName = res.TgtFileName;
                        // One working folder per target name, for example "report.docx" gives a
                        // folder "report" under the temp root, made unique if it already exists.
                        temp = GetTgtDir(res.TgtFileName);
                        download = Path.Combine(temp, "Download.zip");
                        // Download progress is reported under the 客户端下载中 step as a percentage.
                        await DownloadAsync(res.Stream, res.StreamLength, download,
                            i => prog?.Invoke(new TranslateProgress(messageId, TranslateProgressStep.客户端下载中,
                                i)));
                    }

                    // Sent after the download stream is closed, marking the download as complete
                    // at 100.
                    prog?.Invoke(new TranslateProgress(messageId, TranslateProgressStep.客户端已下载, 100));
                }

                // Unpacks the zip and copies the translated file into tgtDir under a name not yet
                // taken.
                return await ExtractAsync(tgtDir, download, temp, tgtFileName);
            }
            finally
            {
                // Runs on success, failure and cancellation alike; without the unsubscribe, the
                // handler and its captured prog would stay on the static event.
                reg.Dispose();
                ClientServiceCallback.TranslateProgress -= OnClientServiceCallbackOnTranslateProgress;
            }
        }

        /// <summary>
        ///     转换Pdf
        /// </summary>
        /// <param name="messageId">消息Id</param>
        /// <param name="srcFullPath">Pdf全路径名</param>
        /// <param name="tgtDir">目标文件夹全名</param>
        /// <param name="pdfConvertType">转换类型</param>
        /// <param name="pdfConvertMode">转换模式</param>
        /// <param name="pdfFixSettings">修复设置</param>
        /// <param name="blockSize">块大小</param>
        /// <param name="prog">进度</param>
        /// <param name="token">取消Token</param>
        /// <returns></returns>
        public static async Task PdfConvertAsync(Guid messageId, string srcFullPath, string tgtDir,
            PdfConvertType pdfConvertType, PdfConvertMode pdfConvertMode, PdfFixSettings pdfFixSettings, int blockSize,
            Action<PdfConvertProgress> prog = null, CancellationToken token = new CancellationToken())
        {
            // Same message-id filter as in TranslateFileAsync, here on PDF conversion progress.
            void OnClientServiceCallbackOnPdfConvertProgress(object s, EventArgsT<PdfConvertProgress> e)
            {
                if (e.Value.MessageId == messageId) prog?.Invoke(e.Value);
            }

            var param = new PdfConvertParam
            {
                MessageId = messageId,
                Token = _token,
                FileName = Path.GetFileName(srcFullPath),
                PdfConvertType = pdfConvertType,
                PdfConvertMode = pdfConvertMode,
                PdfFixSettings = pdfFixSettings,
                BlockSize = blockSize,
            };

            var reg = default(CancellationTokenRegistration);
            try
            {
                ClientServiceCallback.PdfConvertProgress += OnClientServiceCallbackOnPdfConvertProgress;
                // Cancellation goes through the same CancelAsync call on the file proxy.
                reg = token.Register(() => _fileProxy.Proxy.CancelAsync(_token, messageId));

                string temp;
                string download;
                using (param.Stream = File.Open(srcFullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    param.StreamLength = param.Stream.Length;
                    FileResult res = await _fileProxy.Proxy.PdfConvertAsync(param);
                    using (res.Stream)
                    {
                        // A timestamp-named folder, not a folder named after the target, because
                        // the result is a whole folder rather than one named file.
                        temp = GetNewTempDir();
                        download = Path.Combine(temp, "Download.zip");
                        await DownloadAsync(res.Stream, res.StreamLength, download,
                            i => prog?.Invoke(new PdfConvertProgress(messageId, PdfConvertProgressStep.客户端下载中,
                                i)));
                        prog?.Invoke(new PdfConvertProgress(messageId, PdfConvertProgressStep.客户端已下载, 100));
                    }
                }

                // The archive is extracted into a "tgt" subfolder and its whole tree is copied to
                // tgtDir, so a conversion can yield several files.
                string tgt = Path.Combine(temp, "tgt");
                ZipFile.ExtractToDirectory(download, tgt);
                DirectoryHelper.CopyFolder(tgt, tgtDir);
            }
            finally
            {
                reg.Dispose();
                ClientServiceCallback.PdfConvertProgress -= OnClientServiceCallbackOnPdfConvertProgress;
            }
        }

        /// <summary>
        ///     导入记忆库
        /// </summary>
        /// <param name="messageId">消息Id</param>
        /// <param name="memoryLibId">记忆库Id</param>
        /// <param name="srcFullPath">文件全名</param>
        /// <param name="token">取消Token</param>
        /// <returns></returns>
        public static async Task ImportMemoryLibAsync(Guid messageId, Guid memoryLibId, string srcFullPath,
            CancellationToken token = new CancellationToken())
        {
            // No progress handler is subscribed here; the call finishes when the server has
            // accepted the uploaded file.
            var param = new ImportMemoryLibParam
            {
                MessageId = messageId,
                Token = _token,
                MemoryLibId = memoryLibId,
                InputFileName = Path.GetFileName(srcFullPath)
            };

            var reg = default(CancellationTokenRegistration);
            try
            {
                // Cancel uses the same CancelAsync path, keyed by messageId.
                reg = token.Register(() => _fileProxy.Proxy.CancelAsync(_token, messageId));

                using (param.Stream = File.Open(srcFullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    param.StreamLength = param.Stream.Length;
                    await _fileProxy.Proxy.ImportMemoryLibAsync(param);
                }
            }
            finally
            {
                reg.Dispose();
            }
        }

        /// <summary>
        ///     根据FileLib翻译文件
        /// </summary>
        /// <param name="fileLibId">FileLib的Id</param>
        /// <param name="tgtDir">目标文件目录全名</param>
        /// <param name="isBilingual">是否双语</param>
        /// <param name="IsSrcBefore">是否双语时原译文前后排列</param>
        /// <param name="prog">进度</param>
        /// <param name="token">取消任务</param>
        /// <returns>Tgt文件全名</returns>
        public static async Task<string> TranslateFileByFileLibId(Guid messageId, Guid fileLibId, string tgtDir,
            bool isBilingual, bool? IsSrcBefore, bool isSaveDebugXlsx, bool isPreviewVer = false,
            Action<TranslateProgress> prog = null, CancellationToken token = new CancellationToken())
        {
            void OnClientServiceCallbackOnTranslateProgress(object s, EventArgsT<TranslateProgress> e)
            {
                if (e.Value.MessageId == messageId) prog?.Invoke(e.Value);
            }

            // parameter setting
            var param = new ExportFileParam
            {
                MessageId = messageId,
                FileLibId = fileLibId,
                Token = _token,
                IsBilingual = isBilingual,
                IsSrcBefore = IsSrcBefore,
                IsSaveDebugXlsx = isSaveDebugXlsx,
                IsPreviewVer = isPreviewVer
            };

            var reg = default(CancellationTokenRegistration);
            try
            {
                ClientServiceCallback.TranslateProgress += OnClientServiceCallbackOnTranslateProgress;
                reg = token.Register(() => _fileProxy.Proxy.CancelAsync(_token, messageId));

                // translation
                FileResult res = await _fileProxy.Proxy.TranslateFileByFileLibIdAsync(param);
                string temp;
                string download;
                string tgtFileName;
                using (res.Stream)
                {
                    tgtFileName = res.TgtFileName;
                    temp = GetTgtDir(res.TgtFileName);
                    download = Path.Combine(temp, "Download.zip");
                    await DownloadAsync(res.Stream, res.StreamLength, download,
                        progress => prog?.Invoke(new TranslateProgress(messageId, TranslateProgressStep.客户端下载中,
                            progress)));
                }

                prog?.Invoke(new TranslateProgress(messageId, TranslateProgressStep.客户端已下载, 100));

                // Same steps as ExtractAsync inline, except the zip deletion is waited on
                // synchronously.
                ZipFile.ExtractToDirectory(download, temp);
                FileHelper.DeleteFileAsync(download).Wait();
                // Inside the zip the translated file is named "Tgt" plus the target's extension,
                // for example "Tgt.docx" for "report.docx".
                string tgtTempFullName = Path.Combine(temp, "Tgt" + Path.GetExtension(tgtFileName));

                // CombineInDir throws if the server-supplied name would leave tgtDir;
                // GetNotExistFilePath then picks a path that does not exist yet, so File.Copy does
                // not fail on an existing file.
                string tgt = CombineInDir(tgtDir, tgtFileName).GetNotExistFilePath();
                Directory.CreateDirectory(Path.GetDirectoryName(tgt));
                File.Copy(tgtTempFullName, tgt);
                return tgt;
            }
            finally
            {
                // Unsubscribed even on failure or cancellation, so the static event keeps no stale
                // handlers.
                ClientServiceCallback.TranslateProgress -= OnClientServiceCallbackOnTranslateProgress;
                reg.Dispose();
            }
        }

        /// <summary>
        /// Builds a fresh web client for each call with the given address and credentials.
        /// </summary>
        public static async Task<string> CreateChatUrl(string baseAddress, string account, string pwd)
        {
            var c = new ChatUrlClient.WebAppClient(baseAddress, account, pwd);
            return await c.CreateChatUrlAsync();
        }

        /// <summary>
        /// Writes the server stream to tgtFullPath, reporting an int percentage through prog.
        /// </summary>
        private static async Task DownloadAsync(Stream stream, long streamLength, string tgtFullPath,
            Action<int> prog)
        {
            // Any leftover file at the target path is removed first, and deletion errors are
            // passed to Log.Error.
            await FileHelper.DeleteFileAsync(tgtFullPath, Log.Error, false);
            var st = new SimpleTransfer(new TransferPath(new SourcePath(new StreamPath(stream, streamLength)),
                new TargetPath(new LocalDiskPath(tgtFullPath))));
            // Progress is posted through a RateAction built with 500 rather than calling prog on
            // every transfer event; disposing it ends that posting when the transfer finishes.
            using (var ra = new RateAction(500))
            {
                st.Progress += (sender, args) => ra.Post(() => prog(((long?)args.CurrSize).GetProgressPercent(args.TotalSize)));
                await st.TransferAsync();
            }
        }

        /// <summary>
        /// Extracts the whole zip into tempDir, deletes the zip, and copies the "Tgt" plus
        /// extension file to a free path in tgtDir, returning that path.
        /// </summary>
        private static async Task<string> ExtractAsync(string tgtDir, string zipFullPath, string tempDir,
            string tgtFileName)
        {
            ZipFile.ExtractToDirectory(zipFullPath, tempDir);
            await FileHelper.DeleteFileAsync(zipFullPath);
            string tempFullPath = Path.Combine(tempDir, "Tgt" + Path.GetExtension(tgtFileName));

            string tgtFullPath = CombineInDir(tgtDir, tgtFileName).GetNotExistFilePath();
            string tgtFileDir = Path.GetDirectoryName(tgtFullPath);
            // The target folder is created only when missing, since tgtFileName may include
            // subfolders.
            if (!Directory.Exists(tgtFileDir)) Directory.CreateDirectory(tgtFileDir);
            File.Copy(tempFullPath, tgtFullPath);
            return tgtFullPath;
        }

        /// <summary>
        /// Rejects file names that resolve outside dir. For dir "C:\out" and name "..\x.docx" the
        /// full path is "C:\x.docx", which does not start with "C:\out\", so it throws. An absolute
        /// name is caught the same way.
        /// </summary>
        private static string CombineInDir(string dir, string fileName)
        {
            string combined = Path.Combine(dir, fileName);
            // The trailing separator keeps a sibling such as "C:\output" from passing as inside
            // "C:\out"; an empty dir means the current directory.
            string root = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "." : dir)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!Path.GetFullPath(combined).StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new InvalidDataException($"Target file name '{fileName}' is outside the target directory.");
            return combined;
        }

        /// <summary>
        /// Returns a timestamp-named path under the temp root without creating it.
        /// </summary>
        private static string GetNewTempDir()
        {
            string timeStamp = OtherExtensions.GetTimeStampString();
            return Path.Combine(_tempFolder, timeStamp);
        }

        private static string GetTgtDir(string fileName)
        {
            // GetNotExistDirPath avoids reusing a folder left by an earlier job with the same file
            // name; the folder is created right away.
            string temp = Path.Combine(_tempFolder, Path.GetFileNameWithoutExtension(fileName)).GetNotExistDirPath();
            Directory.CreateDirectory(temp);
            return temp;
        }

        private static void InvokeDisConnected(object sender, EventArgs e)
        {
            Log.Info($"{sender}, DisConnected.");
            // Either proxy dropping is enough to mark the whole client disconnected.
            IsConnected = false;
        }

        private static void ClientProxyConnected(object sender, EventArgs e)
        {
            // Blocks until InitAsync returns, so the token is in place before IsConnected can turn
            // true and raise Connected.
            _token = _clientProxy.Proxy.InitAsync().Result;
            InvokeConnected(sender, e);
        }

        private static void InvokeConnected(object sender, EventArgs e)
        {
            // Both proxies must be up; the first of the two to connect changes nothing.
            if (_clientProxy.IsConnected && _fileProxy.IsConnected) IsConnected = true;
        }

        private static Task ClientProxyHeartbeat(ClientResetProxy<IClientService> sender)
        {
            // Heartbeat handler for the client proxy; it returns the service's heartbeat call as
            // the task the proxy awaits.
            return _clientProxy.Proxy.HeartbeatAsync();
        }

        private static void OnConnected()
        {
            // The events are static, so the sender is always null.
            Connected?.Invoke(null, EventArgs.Empty);
        }

        private static void OnDisConnected()
        {
            DisConnected?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>
        /// Internal so the duplex callback can raise it when the server says the account signed in
        /// elsewhere.
        /// </summary>
        internal static void OnAccountLoginedOnOtherPlace()
        {
            AccountLoginedOnOtherPlace?.Invoke(null, EventArgs.Empty);
        }
    }
}
