/*
 * Two bindable view models for files. FileTypeVModel describes a file type offered for
 * translation: its checked state, icon path and target types. FileVModel mirrors one library entry
 * with its languages and memory count. Every setter stores into its backing field through Prism's
 * SetProperty. That call raises PropertyChanged under the given name only when the new value
 * differs from the stored one, so bindings refresh on real changes alone.
 */
namespace Drarinia.Client.MapModels
{
    using Drarinia.Core.Model;
    using Prism.Mvvm;
    using System;

    /// <summary>
    /// A file type the user can translate, with the target type of PDF and image files.
    /// </summary>
    public class FileTypeVModel : BindableBase
    {
        private string _Name;
        private bool _IsChecked;
        private string _ImgPath;
        private FileType _FileType;
        /// <summary>
        /// Typed object, so SetProperty compares through the stored object's Equals. A new instance
        /// that is Equals to the old one raises no change and is not stored.
        /// </summary>
        private object _Tag;
        private string _FileName;
        private TranslateTemplateType _TrgFileType;
        private TgtFileTypeForPdfOrImage _TgtFileTypeForPdfOrImage;

        /// <summary>
        /// The string passed to SetProperty is the name bindings listen for, so it must stay
        /// identical to the property name if either is renamed.
        /// </summary>
        public string Name { get { return this._Name; } set { this.SetProperty<string>(ref this._Name, value, "Name"); } }
        public bool IsChecked { get { return this._IsChecked; } set { this.SetProperty<bool>(ref this._IsChecked, value, "IsChecked"); } }
        public string ImgPath { get { return this._ImgPath; } set { this.SetProperty<string>(ref this._ImgPath, value, "ImgPath"); } }
        public FileType FileType { get { return this._FileType; } set { this.SetProperty<FileType>(ref this._FileType, value, "FileType"); } }
        public object Tag { get { return this._Tag; } set { this.SetProperty<object>(ref this._Tag, value, "Tag"); } }
        public string FileName { get { return this._FileName; } set { this.SetProperty<string>(ref this._FileName, value, "FileName"); } }
        public TranslateTemplateType TrgFileType { get { return this._TrgFileType; } set { this.SetProperty<TranslateTemplateType>(ref this._TrgFileType, value, "TrgFileType"); } }
        public TgtFileTypeForPdfOrImage TgtFileTypeForPdfOrImage { get { return this._TgtFileTypeForPdfOrImage; } set { this.SetProperty<TgtFileTypeForPdfOrImage>(ref this._TgtFileTypeForPdfOrImage, value, "TgtFileTypeForPdfOrImage"); } }
    }

    /// <summary>
    /// Bindable mirror of the server's file library entry.
    /// </summary>
    public class FileVModel : BindableBase
    {
        private Guid _Id;
        private string _Name;
        private FileType _FileType;
        private DateTimeOffset _CreateTime;
        private LanguageType _SrcLanguageType;
        private LanguageType _TgtLanguageType;
        private int _MemoryCount;

        public Guid Id { get { return this._Id; } set { this.SetProperty<Guid>(ref this._Id, value, "Id"); } }
        public string Name { get { return this._Name; } set { this.SetProperty<string>(ref this._Name, value, "Name"); } }
        public FileType FileType { get { return this._FileType; } set { this.SetProperty<FileType>(ref this._FileType, value, "FileType"); } }
        /// <summary>
        /// DateTimeOffset equality compares instants. Assigning the same moment with another offset
        /// therefore raises no change and keeps the old offset: for example, 12:00 at +08:00 after
        /// 04:00 at +00:00.
        /// </summary>
        public DateTimeOffset CreateTime { get { return this._CreateTime; } set { this.SetProperty<DateTimeOffset>(ref this._CreateTime, value, "CreateTime"); } }
        public LanguageType SrcLanguageType { get { return this._SrcLanguageType; } set { this.SetProperty<LanguageType>(ref this._SrcLanguageType, value, "SrcLanguageType"); } }
        public LanguageType TgtLanguageType { get { return this._TgtLanguageType; } set { this.SetProperty<LanguageType>(ref this._TgtLanguageType, value, "TgtLanguageType"); } }
        public int MemoryCount { get { return this._MemoryCount; } set { this.SetProperty<int>(ref this._MemoryCount, value, "MemoryCount"); } }
    }
}
