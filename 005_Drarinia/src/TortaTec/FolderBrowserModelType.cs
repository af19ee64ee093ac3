namespace TortaTec
{
    /// <summary>
    /// 文件管理状态
    /// </summary>
    public enum FolderBrowserModelType
    {
        Directory,//文件夹
        Desktop,//桌面
        Computer,//电脑
        Disk,//磁盘
        File,//文件
        Other,//其他
        DOC,
        DOCX,
        XLS,
        XLSX,
    }
}
