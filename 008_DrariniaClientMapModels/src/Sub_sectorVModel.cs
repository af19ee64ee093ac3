/*
 * Pairs a code and a name with an observable collection of GroupVModel items. All three are
 * bindable properties whose setters notify through Prism's SetProperty only on change.
 */
namespace Drarinia.Client.MapModels
{
    using Newtonsoft.Json;
    using Prism.Commands;
    using Prism.Mvvm;
    using System.Collections.ObjectModel;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;
    public class Sub_sectorVModel : BindableBase
    {
        private string _Code;
        private string _Name;
        /// <summary>
        /// GroupName is null until assigned. Adding or removing items raises CollectionChanged, not
        /// PropertyChanged.
        /// </summary>
        private ObservableCollection<GroupVModel> _GroupName;

        public string Code { get{ return this._Code; } set { this.SetProperty<string>(ref this._Code, value, "Code"); }}
        public string Name { get { return this._Name; } set { this.SetProperty<string>(ref this._Name, value, "Name"); } }
        public ObservableCollection<GroupVModel> GroupName { get { return this._GroupName; } set { this.SetProperty<ObservableCollection<GroupVModel>>(ref this._GroupName, value, "GroupName"); } }
    }
}
