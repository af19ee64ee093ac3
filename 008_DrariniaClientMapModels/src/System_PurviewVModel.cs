/*
 * Holds a name, an integer type, an address string and a Codes collection as bindable properties
 * that notify through Prism's SetProperty.
 */
namespace Drarinia.Client.MapModels
{
    using Newtonsoft.Json;
    using Prism.Commands;
    using Prism.Mvvm;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;
    public class System_PurviewVModel : BindableBase
    {
        /// <summary>
        /// Each Codes item is a dictionary from string to string array. Editing a dictionary or its
        /// arrays raises no event. Adding or removing whole dictionaries raises CollectionChanged,
        /// and replacing the collection raises PropertyChanged.
        /// </summary>
        private ObservableCollection<Dictionary<string, string[]>> _Codes;
        private string _Name;
        private int _Type;
        private string _Address;

        public ObservableCollection<Dictionary<string, string[]>> Codes { get { return this._Codes; } set { this.SetProperty<ObservableCollection<Dictionary<string, string[]>>>(ref this._Codes, value, "Codes"); } }
        public string Name { get { return this._Name; } set { this.SetProperty<string>(ref this._Name, value, "Name"); } }
        public int Type { get { return this._Type; } set { this.SetProperty<int>(ref this._Type, value, "Type"); } }
        public string Address { get { return this._Address; } set { this.SetProperty<string>(ref this._Address, value, "Address"); } }
    }
}
