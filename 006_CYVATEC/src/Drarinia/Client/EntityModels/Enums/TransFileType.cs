namespace Drarinia.Client.EntityModels.Enums
{
    /// <summary>
    /// Files means several types and comes first, so it takes the default value 0. None is 1, which
    /// means a default-valued field reads as Files rather than None.
    /// </summary>
    public enum TransFileType
    {
        /// <summary>
        /// 多种类型
        /// </summary>
        Files,
        /// <summary>
        /// 没选择
        /// </summary>
        None,
        /// <summary>
        /// 文本
        /// </summary>
        Txt,
        /// <summary>
        /// word
        /// </summary>
        Word,
        /// <summary>
        /// excel
        /// </summary>
        Excel,
        /// <summary>
        /// 图片
        /// </summary>
        Image,
        /// <summary>
        /// pdf
        /// </summary>
        Pdf,
        /// <summary>
        /// ppt
        /// </summary>
        Ppt,
        /// <summary>
        /// odt
        /// </summary>
        Odt,
        PlainText = Txt,
        PDF = Pdf,
        PowerPoint = Ppt,
        OpenOffice = Odt
    }
}
