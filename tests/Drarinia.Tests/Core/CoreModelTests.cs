/*
 * Plain unit tests with no shared state: extension checks in FileValidate for each kind of job,
 * the progress arithmetic that turns a step and a percentage into a total, and parsing engine
 * names into TranslateEngineType.
 */
using Drarinia.Core.ClientService;
using Drarinia.Core.ClientService.DataContract;
using Drarinia.Core.Model;
using System;
using System.Collections.Generic;
using Xunit;

namespace Drarinia.Tests.Core
{
    public class CoreModelTests
    {
        /// <summary>
        /// The rows show matching ignores case (DOCX), uses only the last extension (a.pdf.exe is
        /// refused), and returns false for no extension and for null. Some types serve several
        /// jobs, such as xls for both translating and importing.
        /// </summary>
        [Theory]
        [InlineData("report.DOCX", true, false, false)]
        [InlineData("scan.pdf", true, true, false)]
        [InlineData("photo.jp2", true, true, false)]
        [InlineData("memory.tmx", false, false, true)]
        [InlineData("table.xls", true, false, true)]
        [InlineData("a.pdf.exe", false, false, false)]
        [InlineData("noextension", false, false, false)]
        [InlineData(null, false, false, false)]
        public void FileValidate_AcceptsOnlyTheExtensionsOfEachJob(string name, bool translate, bool pdf, bool import)
        {
            Assert.Equal(translate, FileValidate.ValidateFileForTranslate(name));
            Assert.Equal(pdf, FileValidate.ValidateFileForPdfConvert(name));
            Assert.Equal(import, FileValidate.ValidateFileForImportMemoryLib(name));
        }

        private enum Step { Upload, Work, Download }

        [Fact]
        public void Progress_AddsTheEarlierStepsAndAShareOfTheCurrentOne()
        {
            // The rates are per-step weights. Work at 50 gives 20 + 50% of 30 = 35, and Download
            // at 100 gives 20 + 30 + 50 = 100.
            var rates = new List<int> { 20, 30, 50 };
            Assert.Equal(0, new Drarinia.Core.Model.Progress<Step>(Guid.Empty, Step.Upload, 0, rates).TotalValue);
            Assert.Equal(35, new Drarinia.Core.Model.Progress<Step>(Guid.Empty, Step.Work, 50, rates).TotalValue);
            Assert.Equal(100, new Drarinia.Core.Model.Progress<Step>(Guid.Empty, Step.Download, 100, rates).TotalValue);
            // Step 1 at 100 would sum to 60 + 60 = 120, but the result is held at 100.
            Assert.Equal(100, new ProgressConvertor(new List<int> { 60, 60 }).ConvertProgress(1, 100));
            // Step index 3 is past the three rates, so it is out of range.
            Assert.Throws<ArgumentOutOfRangeException>(() => new ProgressConvertor(rates).ConvertProgress(3, 0));
        }

        [Fact]
        public void TranslateProgress_ReachesAHundredWhenTheClientHasDownloaded()
        {
            // Only the final download step at 100 reaches 100; the step before it at 50 stays
            // below.
            Assert.Equal(100, new TranslateProgress(Guid.Empty, TranslateProgressStep.客户端已下载, 100).TotalPercent);
            Assert.True(new TranslateProgress(Guid.Empty, TranslateProgressStep.客户端下载中, 50).TotalPercent < 100);
        }

        [Theory]
        [InlineData("Google", TranslateEngineType.Google)]
        [InlineData("NoSuchEngine", TranslateEngineType.Undefined)]
        [InlineData("", TranslateEngineType.Undefined)]
        [InlineData(null, TranslateEngineType.Undefined)]
        public void ToTranslateEngineType_ParsesKnownNamesOnly(string name, TranslateEngineType expected)
        {
            // An unknown, empty or null name maps to Undefined instead of throwing. A null works
            // because the call is an extension method.
            Assert.Equal(expected, name.ToTranslateEngineType());
        }
    }
}
