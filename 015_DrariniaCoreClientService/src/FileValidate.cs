/*
 * Decides from a file name's extension alone whether the file is accepted for translation, for PDF
 * conversion or for memory-library import. Each method lowercases the extension and checks it
 * against its own fixed list, with no shared state or call order.
 */
using System.IO;

namespace Drarinia.Core.ClientService
{
    public static class FileValidate
    {
        /// <summary>
        /// 验证文件格式,用于翻译
        /// </summary>
        public static bool ValidateFileForTranslate(string fileName)
        {
            // Lowercasing makes the check case-insensitive, so "Report.DOCX" yields ".docx" and
            // passes. A null name yields null here and is rejected.
            string picExt = Path.GetExtension(fileName)?.ToLower();
            // A name without an extension gives an empty string, which matches nothing, so it is
            // rejected.
            if (picExt != ".pdf"
                && picExt != ".doc"
                && picExt != ".docx"
                && picExt != ".xls"
                && picExt != ".xlsx"
                && picExt != ".ppt"
                && picExt != ".pptx"
                && picExt != ".odt"
                && picExt != ".txt"
                && picExt != ".jpg"
                && picExt != ".jpeg"
                && picExt != ".png"
                && picExt != ".gif"
                && picExt != ".bmp"
                && picExt != ".tif"
                && picExt != ".jfif"
                && picExt != ".tiff"
                && picExt != ".jp2"
                && picExt != ".html")

            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 验证文件格式,用于 pdf转换
        /// </summary>
        public static bool ValidateFileForPdfConvert(string fileName)
        {
            // This list holds PDF and raster images only, so office formats accepted for
            // translation return false here.
            string picExt = Path.GetExtension(fileName)?.ToLower();
            if (picExt != ".pdf"
                && picExt != ".jpg"
                && picExt != ".jpeg"
                && picExt != ".png"
                && picExt != ".gif"
                && picExt != ".bmp"
                && picExt != ".tif"
                && picExt != ".jfif"
                && picExt != ".tiff"
                && picExt != ".jp2")

            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 验证文件格式,用于 记忆库转换
        /// </summary>
        public static bool ValidateFileForImportMemoryLib(string fileName)
        {
            string picExt = Path.GetExtension(fileName)?.ToLower();
            // Only TMX and Excel files are accepted, so ".csv" or ".txt" return false.
            if (picExt != ".tmx"
                && picExt != ".xls"
                && picExt != ".xlsx")
            {
                return false;
            }
            return true;
        }
    }
}
