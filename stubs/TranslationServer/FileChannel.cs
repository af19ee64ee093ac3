// Part of the translation-server stand-in: IFileService, the streamed jobs. A text file is
// translated line by line from what the account's memory holds for the language pair, other
// lines kept as they are; a file whose text this stand-in cannot read comes back as it went.
// It has no OCR and no PDF converter, so PDF and image jobs end in NotSupportOcrException.
using Drarinia.Core.ClientService;
using Drarinia.Core.ClientService.DataContract;
using Drarinia.Core.ClientService.Model;
using Drarinia.Core.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using File = Drarinia.Core.ClientService.Model.File;

namespace TranslationServer
{
    internal class FileChannel : IFileService
    {
        private readonly Server _server;

        public FileChannel(Server server)
        {
            _server = server;
        }

        private (Session session, Account user) SignedIn(string token)
        {
            var session = _server.FindSession(token);
            return (session, session.User ?? throw Server.Fault(new UserNotLoginedException()));
        }

        /// <summary>
        /// The whole upload, read before the call returns, as the client closes it then.
        /// </summary>
        private static byte[] ReadAll(Stream stream, long length)
        {
            var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            if (buffer.Length != length)
                throw new FaultException($"Received {buffer.Length} of {length} bytes.");
            return buffer.ToArray();
        }

        public Task<FileResult> TranslateFileAsync(TranslateFileParam param) => Task.Run(() =>
        {
            byte[] upload = ReadAll(param.Stream, param.StreamLength);
            var (session, user) = SignedIn(param.Token);
            Report(session, param.MessageId, TranslateProgressStep.客户端上传中, 100);
            if (!FileValidate.ValidateFileForTranslate(param.FileName))
                throw Server.Fault(new FileTypeIsNotSupportedException());
            if (FileValidate.ValidateFileForPdfConvert(param.FileName))
                throw Server.Fault(new NotSupportOcrException());
            string ext = Path.GetExtension(param.FileName).ToLower();
            var entry = new FileLibEntry
            {
                File = new File { Id = Guid.NewGuid(), Name = param.FileName, FileType = FileTypeOf(ext), CreateTime = DateTimeOffset.Now, SrcLanguageType = param.SrcLanguageType, TgtLanguageType = param.TgtLanguageType },
                Items = new List<FileItem>(),
                Original = upload
            };
            if (ext == ".txt" || ext == ".html")
                Translate(session, user, param, Encoding.UTF8.GetString(upload).TrimStart('\uFEFF'), entry.Items);
            lock (_server.Lock)
                user.FileLibs.Add(entry);
            return Result(session, param.MessageId, entry, param.IsBilingual, param.IsSrcBefore);
        });

        private void Translate(Session session, Account user, TranslateFileParam param, string text, List<FileItem> items)
        {
            if (param.IsDetectSrcLanguage)
            {
                var detected = Detect(text);
                if (detected != LanguageType.undefine && detected != param.SrcLanguageType)
                    throw Server.Fault(new SourceLanguageIsWrongException { DetectedLanguageType = detected });
            }
            var lines = text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            Dictionary<string, string> memory;
            lock (_server.Lock)
            {
                int words = text.Count(c => !char.IsWhiteSpace(c));
                if (words > user.RemainWords)
                    throw Server.Fault(new WordsIsNotEnoughException { CheckWords = words, RemainWords = user.RemainWords });
                user.RemainWords -= words;
                memory = user.MemoryLibs.SelectMany(l => l.Items)
                    .Where(i => i.SrcLanguageType == param.SrcLanguageType && i.TgtLanguageType == param.TgtLanguageType)
                    .GroupBy(i => i.SrcContent.Trim()).ToDictionary(g => g.Key, g => g.First().TgtContent);
            }
            for (int i = 0; i < lines.Length; i++)
            {
                lock (_server.Lock)
                    if (session.Cancelled.Remove(param.MessageId))
                        throw new OperationCanceledException();
                string tgt = memory.TryGetValue(lines[i].Trim(), out var found) ? found : lines[i];
                items.Add(new FileItem
                {
                    Id = Guid.NewGuid(),
                    Seq = i,
                    SrcContent = lines[i],
                    TgtContent = tgt,
                    SrcWordsCount = lines[i].Count(c => !char.IsWhiteSpace(c)),
                    TgtWordsCount = tgt.Count(c => !char.IsWhiteSpace(c)),
                    ConsumeWordsCount = lines[i].Count(c => !char.IsWhiteSpace(c)),
                    EngineType = param.TranslateEngineType.ToTranslateEngineType()
                });
                Report(session, param.MessageId, TranslateProgressStep.服务端翻译中, (i + 1) * 100 / lines.Length);
            }
        }

        /// <summary>
        /// The language whose script most of the letters are in.
        /// </summary>
        internal static LanguageType Detect(string text)
        {
            LanguageType Of(char c)
            {
                if (c >= '\uAC00' && c <= '\uD7AF' || c >= '\u1100' && c <= '\u11FF' || c >= '\u3130' && c <= '\u318F') return LanguageType.ko;
                if (c >= '\u0F00' && c <= '\u0FFF') return LanguageType.bo;
                if (c >= '\u1800' && c <= '\u18AF') return LanguageType.mn;
                if (c >= '\u0600' && c <= '\u06FF') return LanguageType.ug;
                if (c >= '\uA000' && c <= '\uA4CF') return LanguageType.ii;
                if (c >= '\u4E00' && c <= '\u9FFF') return LanguageType.zs;
                if (c < '\u0250' && char.IsLetter(c)) return LanguageType.en;
                return LanguageType.undefine;
            }
            return text.Select(Of).Where(l => l != LanguageType.undefine).GroupBy(l => l)
                .OrderByDescending(g => g.Count()).Select(g => g.Key).FirstOrDefault();
        }

        private static FileType FileTypeOf(string ext)
        {
            switch (ext)
            {
                case ".txt": return FileType.Txt;
                case ".doc": case ".docx": return FileType.Docx;
                case ".xls": case ".xlsx": return FileType.Xlsx;
                case ".ppt": case ".pptx": return FileType.Pptx;
                case ".odt": return FileType.Odt;
                case ".html": return FileType.Html;
                default: return FileType.Pdf;
            }
        }

        /// <summary>
        /// The translation of a stored file: its lines (after the source line, or before it, when
        /// bilingual), or the file as it came when its text was not read; zipped as "Tgt" plus its
        /// extension.
        /// </summary>
        private FileResult Result(Session session, Guid messageId, FileLibEntry entry, bool isBilingual, bool? isSrcBefore)
        {
            string ext = Path.GetExtension(entry.File.Name);
            byte[] content = entry.Original;
            lock (_server.Lock)
                if (entry.Items.Count > 0)
                {
                    var lines = entry.Items.OrderBy(i => i.Seq).SelectMany(i =>
                        !isBilingual || string.IsNullOrWhiteSpace(i.SrcContent) ? new[] { i.TgtContent }
                        : isSrcBefore != false ? new[] { i.SrcContent, i.TgtContent } : new[] { i.TgtContent, i.SrcContent });
                    content = new UTF8Encoding(true).GetPreamble().Concat(Encoding.UTF8.GetBytes(string.Join("\r\n", lines))).ToArray();
                }
            var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            using (var stream = archive.CreateEntry("Tgt" + ext).Open())
                stream.Write(content, 0, content.Length);
            zip.Position = 0;
            Report(session, messageId, TranslateProgressStep.服务端翻译中, 100);
            return new FileResult
            {
                TgtFileName = $"{Path.GetFileNameWithoutExtension(entry.File.Name)}_{entry.File.TgtLanguageType}{ext}",
                Stream = zip,
                StreamLength = zip.Length
            };
        }

        private static void Report(Session session, Guid messageId, TranslateProgressStep step, int value)
        {
            session.Callback?.TranslateProgressAsync(new TranslateProgress(messageId, step, value));
        }

        public Task<FileResult> TranslateFileByFileLibIdAsync(ExportFileParam param) => Task.Run(() =>
        {
            var (session, user) = SignedIn(param.Token);
            FileLibEntry entry;
            lock (_server.Lock)
                entry = user.FileLibs.FirstOrDefault(f => f.File.Id == param.FileLibId) ?? throw new FaultException($"File library {param.FileLibId} does not exist.");
            return Result(session, param.MessageId, entry, param.IsBilingual, param.IsSrcBefore);
        });

        public Task<FileResult> PdfConvertAsync(PdfConvertParam param) => Task.Run(new Func<FileResult>(() =>
        {
            ReadAll(param.Stream, param.StreamLength);
            var (session, _) = SignedIn(param.Token);
            session.Callback?.PdfConvertProgressAsync(new PdfConvertProgress(param.MessageId, PdfConvertProgressStep.客户端上传中, 100));
            if (!FileValidate.ValidateFileForPdfConvert(param.FileName))
                throw Server.Fault(new FileTypeIsNotSupportedException());
            throw Server.Fault(new NotSupportOcrException());
        }));

        /// <summary>
        /// Imports the translation units of a TMX file (first variant the source, second the
        /// target); spreadsheets are not read here.
        /// </summary>
        public Task ImportMemoryLibAsync(ImportMemoryLibParam param) => Task.Run(() =>
        {
            byte[] upload = ReadAll(param.Stream, param.StreamLength);
            var (session, user) = SignedIn(param.Token);
            session.Callback?.ImportMemoryLibProgressAsync(new ImportMemoryLibProgress(param.MessageId, ImportMemoryLibProgressStep.客户端上传中, 100));
            if (!FileValidate.ValidateFileForImportMemoryLib(param.InputFileName) || Path.GetExtension(param.InputFileName).ToLower() != ".tmx")
                throw Server.Fault(new FileTypeIsNotSupportedException());
            XNamespace xml = XNamespace.Xml;
            var units = XDocument.Load(new MemoryStream(upload)).Descendants("tu")
                .Select(tu => tu.Elements("tuv").Select(v => (lang: LanguageOf((string)v.Attribute(xml + "lang") ?? (string)v.Attribute("lang")), seg: (string)v.Element("seg"))).ToList())
                .Where(v => v.Count >= 2).ToList();
            lock (_server.Lock)
            {
                var lib = user.MemoryLibs.FirstOrDefault(l => l.Lib.Id == param.MemoryLibId) ?? throw new FaultException($"Memory library {param.MemoryLibId} does not exist.");
                foreach (var unit in units)
                    ClientChannel.AddOrUpdate(lib, unit[0].lang, unit[1].lang, unit[0].seg, unit[1].seg);
            }
            session.Callback?.ImportMemoryLibProgressAsync(new ImportMemoryLibProgress(param.MessageId, ImportMemoryLibProgressStep.服务端导入中, 100));
        });

        private static LanguageType LanguageOf(string code)
        {
            string name = (code ?? string.Empty).Split('-')[0].ToLower();
            return name == "zh" ? LanguageType.zs : Enum.TryParse(name, out LanguageType type) ? type : LanguageType.undefine;
        }

        public Task CancelAsync(string token, Guid messageId) => Task.Run(() =>
        {
            var session = _server.FindSession(token);
            lock (_server.Lock)
                session.Cancelled.Add(messageId);
        });
    }
}
