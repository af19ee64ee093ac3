/*
 * Defines bindable view models for menu entries, memory library entries, user documents and
 * languages. Each is a flat set of private fields behind properties whose setters call Prism's
 * BindableBase.SetProperty. SetProperty stores the new value and raises PropertyChanged with the
 * given name only when the value differs under the type's default equality, so assigning the same
 * value again is silent. None of the types holds logic beyond this, and they share no state. Their
 * values come from whoever creates them, such as the menu mapper or the memory and file view
 * model.
 */
namespace Drarinia.Client.MapModels
{
    using CYVATEC.SesameSpell.Entity;
    using Drarinia.Client.EntityModels.Menu;
    using Prism.Mvvm;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows.Input;

    /// <summary>
    /// Bindable mirror of MenuInfo, a menu entry and its sub-entries.
    /// </summary>
    public class MenuInfoVModel : BindableBase
    {
        private double _Sort;
        private Guid _ID;
        private string _Header;
        private string _ImgUrl;
        private object _Tag;
        /// <summary>
        /// Delegates compare equal when they have the same target and invocation list, so
        /// reassigning the same delegate raises no change.
        /// </summary>
        private Action<object> _Action;
        /// <summary>
        /// Replacing the whole collection raises PropertyChanged for Items. Adding or removing
        /// entries inside it is reported only by the collection's own CollectionChanged.
        /// </summary>
        private ObservableCollection<MenuInfoVModel> _Items;
        private bool _IsChecked;
        private ICommand _ActionCommand;
        private string _Name;
        private bool _IsTop;
        /// <summary>
        /// This is a stored flag, not computed from _Items, so setting Items leaves it as it was.
        /// Keep the two in step when changing either.
        /// </summary>
        private bool _HasChildren;
        private int _Index;
        private bool _Disabled;

        /// <summary>
        /// Each name string passed to SetProperty must match its property name exactly. Otherwise
        /// PropertyChanged is raised under a name no binding listens for.
        /// </summary>
        public double Sort { get { return this._Sort; } set { this.SetProperty<double>(ref this._Sort, value, "Sort"); } }
        public Guid ID { get { return this._ID; } set { this.SetProperty<Guid>(ref this._ID, value, "ID"); } }
        public string Header { get { return this._Header; } set { this.SetProperty<string>(ref this._Header, value, "Header"); } }
        public string ImgUrl { get { return this._ImgUrl; } set { this.SetProperty<string>(ref this._ImgUrl, value, "ImgUrl"); } }
        public object Tag { get { return this._Tag; } set { this.SetProperty<object>(ref this._Tag, value, "Tag"); } }
        public Action<object> Action { get { return this._Action; } set { this.SetProperty<Action<object>>(ref this._Action, value, "Action"); } }
        public ObservableCollection<MenuInfoVModel> Items { get { return this._Items; } set { this.SetProperty<ObservableCollection<MenuInfoVModel>>(ref this._Items, value, "Items"); } }
        public bool IsChecked { get { return this._IsChecked; } set { this.SetProperty<bool>(ref this._IsChecked, value, "IsChecked"); } }
        public ICommand ActionCommand { get { return this._ActionCommand; } set { this.SetProperty<ICommand>(ref this._ActionCommand, value, "ActionCommand"); } }
        public string Name { get { return this._Name; } set { this.SetProperty<string>(ref this._Name, value, "Name"); } }
        public bool IsTop { get { return this._IsTop; } set { this.SetProperty<bool>(ref this._IsTop, value, "IsTop"); } }
        public bool HasChildren { get { return this._HasChildren; } set { this.SetProperty<bool>(ref this._HasChildren, value, "HasChildren"); } }
        public int Index { get { return this._Index; } set { this.SetProperty<int>(ref this._Index, value, "Index"); } }
        public bool Disabled { get { return this._Disabled; } set { this.SetProperty<bool>(ref this._Disabled, value, "Disabled"); } }
    }

    /// <summary>
    /// Bindable mirror of ExtendMenuInfo, a memory library entry.
    /// </summary>
    public class ExtendMenuInfoVModel : BindableBase
    {
        private string _Header;
        private string _ImgUrl;
        /// <summary>
        /// The memory and file view model stores the library id here and later unboxes it with
        /// (Guid), so the value must be a boxed Guid. Null or any other type makes that unboxing
        /// throw.
        /// </summary>
        private object _Tag;
        private Action<object> _Action;
        /// <summary>
        /// Sub-entries are of this same type, so a library tree nests without a separate child
        /// class.
        /// </summary>
        private ObservableCollection<ExtendMenuInfoVModel> _Items;
        private bool _IsChecked;
        private ICommand _ActionCommand;
        private string _Name;
        private bool _IsTop;
        private bool _HasChildren;
        /// <summary>
        /// Both lists are plain List&lt;T&gt;. Only replacing a whole list raises PropertyChanged;
        /// adding or removing items inside it notifies nobody.
        /// </summary>
        private List<MemoryInfo> _MemoryLists;
        private List<FileInfo> _FileInfoLists;

        public string Header { get { return this._Header; } set { this.SetProperty<string>(ref this._Header, value, "Header"); } }
        public string ImgUrl { get { return this._ImgUrl; } set { this.SetProperty<string>(ref this._ImgUrl, value, "ImgUrl"); } }
        public object Tag { get { return this._Tag; } set { this.SetProperty<object>(ref this._Tag, value, "Tag"); } }
        public Action<object> Action { get { return this._Action; } set { this.SetProperty<Action<object>>(ref this._Action, value, "Action"); } }
        public ObservableCollection<ExtendMenuInfoVModel> Items { get { return this._Items; } set { this.SetProperty<ObservableCollection<ExtendMenuInfoVModel>>(ref this._Items, value, "Items"); } }
        public bool IsChecked { get { return this._IsChecked; } set { this.SetProperty<bool>(ref this._IsChecked, value, "IsChecked"); } }
        public ICommand ActionCommand { get { return this._ActionCommand; } set { this.SetProperty<ICommand>(ref this._ActionCommand, value, "ActionCommand"); } }
        public string Name { get { return this._Name; } set { this.SetProperty<string>(ref this._Name, value, "Name"); } }
        public bool IsTop { get { return this._IsTop; } set { this.SetProperty<bool>(ref this._IsTop, value, "IsTop"); } }
        public bool HasChildren { get { return this._HasChildren; } set { this.SetProperty<bool>(ref this._HasChildren, value, "HasChildren"); } }
        public List<MemoryInfo> MemoryLists { get { return this._MemoryLists; } set { this.SetProperty<List<MemoryInfo>>(ref this._MemoryLists, value, "MemoryLists"); } }
        public List<FileInfo> FileInfoLists { get { return this._FileInfoLists; } set { this.SetProperty<List<FileInfo>>(ref this._FileInfoLists, value, "FileInfoLists"); } }
    }

    /// <summary>
    /// Bindable mirror of the menu FileInfo, a user document.
    /// </summary>
    public class FileInfoVModel : BindableBase
    {
        /// <summary>
        /// The memory and file view model re-selects the cached file by comparing this Guid. Each
        /// reload builds new FileInfoVModel instances, so reference comparison would never match.
        /// </summary>
        private Guid _ID;
        private string _Name;
        private string _ItemSource;
        private string _ItemTarget;
        /// <summary>
        /// This holds display text, not a DateTime. The memory and file view model fills it by
        /// formatting the creation time as yyyy-MM-dd HH:mm:ss.
        /// </summary>
        private string _JoinTime;
        private int _ItemCount;
        private string _Cost;
        private bool _IsChecked;
        private ICommand _ActionCommand;
        /// <summary>
        /// _FileType, _ItemSource and _ItemTarget are filled from ToString of server values, so
        /// they hold the text form rather than the values themselves.
        /// </summary>
        private string _FileType;
        private bool _IsSelected;
        private double _ExportPercent;
        private bool _IsExporting;

        public Guid ID { get { return this._ID; } set { this.SetProperty<Guid>(ref this._ID, value, "ID"); } }
        public string Name { get { return this._Name; } set { this.SetProperty<string>(ref this._Name, value, "Name"); } }
        public string ItemSource { get { return this._ItemSource; } set { this.SetProperty<string>(ref this._ItemSource, value, "ItemSource"); } }
        public string ItemTarget { get { return this._ItemTarget; } set { this.SetProperty<string>(ref this._ItemTarget, value, "ItemTarget"); } }
        public string JoinTime { get { return this._JoinTime; } set { this.SetProperty<string>(ref this._JoinTime, value, "JoinTime"); } }
        public int ItemCount { get { return this._ItemCount; } set { this.SetProperty<int>(ref this._ItemCount, value, "ItemCount"); } }
        public string Cost { get { return this._Cost; } set { this.SetProperty<string>(ref this._Cost, value, "Cost"); } }
        public bool IsChecked { get { return this._IsChecked; } set { this.SetProperty<bool>(ref this._IsChecked, value, "IsChecked"); } }
        public ICommand ActionCommand { get { return this._ActionCommand; } set { this.SetProperty<ICommand>(ref this._ActionCommand, value, "ActionCommand"); } }
        public string FileType { get { return this._FileType; } set { this.SetProperty<string>(ref this._FileType, value, "FileType"); } }
        public bool IsSelected { get { return this._IsSelected; } set { this.SetProperty<bool>(ref this._IsSelected, value, "IsSelected"); } }
        public double ExportPercent { get { return this._ExportPercent; } set { this.SetProperty<double>(ref this._ExportPercent, value, "ExportPercent"); } }
        public bool IsExporting { get { return this._IsExporting; } set { this.SetProperty<bool>(ref this._IsExporting, value, "IsExporting"); } }
    }

    /// <summary>
    /// Bindable mirror of LanguageModel, with its place as source or target.
    /// </summary>
    public class LanguageModelVModel : BindableBase
    {
        /// <summary>
        /// Because _Id is typed object, SetProperty compares through object.Equals. Two boxed
        /// values of the same type compare by value, but values of different types never compare
        /// equal.
        /// </summary>
        private object _Id;
        private string _Code;
        /// <summary>
        /// SetProperty compares this sequence by reference for common collection types, which don't
        /// override Equals. Assigning a new sequence with the same codes therefore still raises
        /// PropertyChanged.
        /// </summary>
        private IEnumerable<string> _CultureCode;
        private string _Name;
        private string _ENName;
        private string _NativeName;
        private int _No;
        private bool _IsDefault;
        private int _Sort;
        /// <summary>
        /// _IsSource and _IsTarget are separate flags. Nothing here keeps them exclusive, so a
        /// language can be marked as both or neither.
        /// </summary>
        private bool _IsSource;
        private bool _IsTarget;
        private bool _IsChecked;
        private string _ImageUrl;

        public object Id { get { return this._Id; } set { this.SetProperty<object>(ref this._Id, value, "Id"); } }
        public string Code { get { return this._Code; } set { this.SetProperty<string>(ref this._Code, value, "Code"); } }
        public IEnumerable<string> CultureCode { get { return this._CultureCode; } set { this.SetProperty<IEnumerable<string>>(ref this._CultureCode, value, "CultureCode"); } }
        public string Name { get { return this._Name; } set { this.SetProperty<string>(ref this._Name, value, "Name"); } }
        public string ENName { get { return this._ENName; } set { this.SetProperty<string>(ref this._ENName, value, "ENName"); } }
        public string NativeName { get { return this._NativeName; } set { this.SetProperty<string>(ref this._NativeName, value, "NativeName"); } }
        public int No { get { return this._No; } set { this.SetProperty<int>(ref this._No, value, "No"); } }
        public bool IsDefault { get { return this._IsDefault; } set { this.SetProperty<bool>(ref this._IsDefault, value, "IsDefault"); } }
        public int Sort { get { return this._Sort; } set { this.SetProperty<int>(ref this._Sort, value, "Sort"); } }
        public bool IsSource { get { return this._IsSource; } set { this.SetProperty<bool>(ref this._IsSource, value, "IsSource"); } }
        public bool IsTarget { get { return this._IsTarget; } set { this.SetProperty<bool>(ref this._IsTarget, value, "IsTarget"); } }
        public bool IsChecked { get { return this._IsChecked; } set { this.SetProperty<bool>(ref this._IsChecked, value, "IsChecked"); } }
        public string ImageUrl { get { return this._ImageUrl; } set { this.SetProperty<string>(ref this._ImageUrl, value, "ImageUrl"); } }
    }
}
