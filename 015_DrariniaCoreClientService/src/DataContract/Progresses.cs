/*
 * Defines the progress messages for the three file jobs. Each pairs a step enum with a
 * Lib.Base.Progress subclass, which hands the base a message id, the current step, a value and a
 * fixed list of rates.
 */
using System;
using System.Collections.Generic;

namespace Drarinia.Core.ClientService.DataContract
{
    /// <summary>
    /// 翻译进度步骤, in the order they run; the rates of TranslateProgress follow this order.
    /// </summary>
    public enum TranslateProgressStep
    {
        客户端上传中 = 0,
        服务端翻译中 = 1,
        客户端下载中 = 2,
        客户端已下载 = 3
    }

    [Serializable]
    public class TranslateProgress : Lib.Base.Progress<TranslateProgressStep>
    {
        /// <summary>
        /// There is one rate per step in enum order, adding up to 100 (10 + 70 + 20 + 0), and the
        /// final 客户端已下载 step gets none.
        /// </summary>
        private static readonly List<int> Rates = new List<int> { 10, 70, 20, 0 };

        public TranslateProgress(Guid messageId, TranslateProgressStep step, int value)
            : base(messageId, step, value, Rates)
        {
        }
    }

    /// <summary>
    /// Pdf转换进度步骤
    /// </summary>
    public enum PdfConvertProgressStep
    {
        客户端上传中 = 0,
        服务端转换中 = 1,
        客户端下载中 = 2,
        客户端已下载 = 3
    }

    [Serializable]
    public class PdfConvertProgress : Lib.Base.Progress<PdfConvertProgressStep>
    {
        /// <summary>
        /// This uses the same split as TranslateProgress, with one entry for each of the four
        /// steps.
        /// </summary>
        private static readonly List<int> Rates = new List<int> { 10, 70, 20, 0 };

        public PdfConvertProgress(Guid messageId, PdfConvertProgressStep step, int value)
            : base(messageId, step, value, Rates)
        {
        }
    }

    /// <summary>
    /// 导入记忆库进度步骤
    /// </summary>
    public enum ImportMemoryLibProgressStep
    {
        客户端上传中 = 0,
        服务端导入中 = 1
    }

    [Serializable]
    public class ImportMemoryLibProgress : Lib.Base.Progress<ImportMemoryLibProgressStep>
    {
        /// <summary>
        /// There are only two steps here (20 + 80 = 100), since an import returns no stream to
        /// download.
        /// </summary>
        private static readonly List<int> Rates = new List<int> { 20, 80 };

        public ImportMemoryLibProgress(Guid messageId, ImportMemoryLibProgressStep step, int value)
            : base(messageId, step, value, Rates)
        {
        }
    }
}
