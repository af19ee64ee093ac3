/*
 * Holds a code, MName, MUrl, a sort number, a visibility flag and an observable collection of
 * System_FunctionVModel items. Each is a bindable property that notifies through Prism's
 * SetProperty on change.
 */
namespace Drarinia.Client.MapModels
{
    using Newtonsoft.Json;
    using Prism.Commands;
    using Prism.Mvvm;
    using System.Collections.ObjectModel;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;
    public class System_MenuVModel : BindableBase
    {
        private string _Code;
        private string _MName;
        private string _MUrl;
        /// <summary>
        /// Fun is null until assigned. Item changes raise CollectionChanged, not PropertyChanged.
        /// </summary>
        private ObservableCollection<System_FunctionVModel> _Fun;
        /// <summary>
        /// OrderSort is only stored here; nothing in this class sorts by it. It defaults to 0 when
        /// unset.
        /// </summary>
        private int _OrderSort;
        private bool _IsViewMenu;

        public string Code { get{ return this._Code; } set { this.SetProperty<string>(ref this._Code, value, "Code"); }}
        public string MName { get{ return this._MName; } set { this.SetProperty<string>(ref this._MName, value, "MName"); }}
        public string MUrl { get{ return this._MUrl; } set { this.SetProperty<string>(ref this._MUrl, value, "MUrl"); }}
        public ObservableCollection<System_FunctionVModel> Fun { get{ return this._Fun; } set { this.SetProperty<ObservableCollection<System_FunctionVModel>>(ref this._Fun, value, "Fun"); }}       
        public int OrderSort { get { return this._OrderSort; } set { this.SetProperty<int>(ref this._OrderSort, value, "OrderSort"); } }
        public bool IsViewMenu { get{ return this._IsViewMenu; } set { this.SetProperty<bool>(ref this._IsViewMenu, value, "IsViewMenu"); }}
    }
}
