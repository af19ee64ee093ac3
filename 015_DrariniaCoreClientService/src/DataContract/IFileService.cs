/*
 * Defines the WCF contract for file jobs. Each job sends one stream in a message contract, and
 * translation and PDF conversion each receive one stream back. Every message carries a MessageId
 * and the session token in its headers, and CancelAsync takes the same token and MessageId pair to
 * stop a job. ImportMemoryLibAsync returns nothing beyond completion.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.Threading.Tasks;
using Drarinia.Core.Model;

namespace Drarinia.Core.ClientService.DataContract
{
    /// <summary>
    /// 文件服务: the streamed channel that uploads a file for a job and returns its result as a
    /// zip. Progress reaches the client through the IClientServiceCallback of the session whose
    /// token the parameter carries.
    /// </summary>
    [ServiceContract]
    public interface IFileService
    {
        [OperationContract]
        Task<FileResult> TranslateFileAsync(TranslateFileParam param);

        [OperationContract]
        Task<FileResult> PdfConvertAsync(PdfConvertParam param);

        [OperationContract]
        Task ImportMemoryLibAsync(ImportMemoryLibParam param);

        [OperationContract]
        Task<FileResult> TranslateFileByFileLibIdAsync(ExportFileParam param);

        [OperationContract]
        Task CancelAsync(string token, Guid messageId);
    }

    /// <summary>
    /// In WCF streamed transfer the body may hold only the stream, so every other value travels as
    /// a header. The derived parameter classes follow the same split.
    /// </summary>
    [MessageContract]
    public class FileParam
    {
        [MessageHeader]
        public Guid MessageId { get; set; }

        [MessageHeader]
        public string Token { get; set; }

        /// <summary>
        /// The length travels apart from the stream. For example,
        /// OtherExtensions.GetProgressPercent turns 512 bytes of a StreamLength of 2048 into 25,
        /// and turns a length of 0 into 0.
        /// </summary>
        [MessageHeader]
        public long StreamLength { get; set; }

        [MessageBodyMember]
        public Stream Stream { get; set; }
    }

    [MessageContract]
    public class TranslateFileParam : FileParam
    {
        [MessageHeader] public string FileName { get; set; }
        [MessageHeader] public LanguageType SrcLanguageType { get; set; }
        [MessageHeader] public LanguageType TgtLanguageType { get; set; }
        [MessageHeader] public bool IsBilingual { get; set; }
        [MessageHeader] public bool? IsSrcBefore { get; set; }
        [MessageHeader] public bool IsSaveDebugXlsx { get; set; }
        [MessageHeader] public string TranslateEngineType { get; set; }
        [MessageHeader] public bool IsDetectSrcLanguage { get; set; }
        [MessageHeader] public bool IsPreviewVer { get; set; }
        [MessageHeader] public TgtFileTypeForPdfOrImage TgtFileTypeForPdfOrImage { get; set; }
    }

    [MessageContract]
    public class PdfConvertParam : FileParam
    {
        [MessageHeader] public string FileName { get; set; }
        [MessageHeader] public PdfConvertType PdfConvertType { get; set; }
        [MessageHeader] public PdfConvertMode PdfConvertMode { get; set; }
        [MessageHeader] public PdfFixSettings PdfFixSettings { get; set; }
        [MessageHeader] public int BlockSize { get; set; }
    }

    [MessageContract]
    public class ImportMemoryLibParam : FileParam
    {
        [MessageHeader] public Guid MemoryLibId { get; set; }
        [MessageHeader] public string InputFileName { get; set; }
    }

    /// <summary>
    /// Exports a stored file library again; it uploads nothing.
    /// </summary>
    [MessageContract]
    public class ExportFileParam
    {
        /// <summary>
        /// This class does not derive from FileParam, so MessageId and Token are declared again
        /// here, and it has no StreamLength or Stream.
        /// </summary>
        [MessageHeader] public Guid MessageId { get; set; }
        [MessageHeader] public string Token { get; set; }
        [MessageHeader] public Guid FileLibId { get; set; }
        [MessageHeader] public bool IsBilingual { get; set; }
        [MessageHeader] public bool? IsSrcBefore { get; set; }
        [MessageHeader] public bool IsSaveDebugXlsx { get; set; }
        [MessageHeader] public bool IsPreviewVer { get; set; }
    }

    /// <summary>
    /// A zip whose root holds the result, named "Tgt" plus the extension of TgtFileName.
    /// </summary>
    [MessageContract]
    public class FileResult
    {
        /// <summary>
        /// StreamLength goes with the returned stream, as it does in FileParam.
        /// </summary>
        [MessageHeader] public string TgtFileName { get; set; }
        [MessageHeader] public long StreamLength { get; set; }
        [MessageBodyMember] public Stream Stream { get; set; }
    }
}
