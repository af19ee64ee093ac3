/*
 * Groups identity strings, flags, an integer status, key arrays and a connection id as bindable
 * properties, and nests two ConfigVModel objects and an AccountInfoVModel. Each setter passes
 * through Prism's SetProperty, which raises PropertyChanged only when the new value differs; for
 * nested objects and arrays that comparison is by reference. Changes made inside a nested object
 * raise events on that object, not on this one, so a view must bind through the nested path to see
 * them.
 */
namespace Drarinia.Client.MapModels
{
    using Newtonsoft.Json;
    using Prism.Commands;
    using Prism.Mvvm;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;
    public class SSInfoVModel  : BindableBase
    {
        private string _Email;
        private string _UserName;
        private bool _IsLogged;
        private bool _IsUsed;
        private string[] _BelongKeys;
        /// <summary>
        /// Config and ConfigAll are separate references of the same type. Nothing here keeps them
        /// in step, and either may be null.
        /// </summary>
        private ConfigVModel _Config;
        private ConfigVModel _ConfigAll;
        private string _Key;
        /// <summary>
        /// Status is a plain integer, and no range or set of allowed values is enforced here.
        /// </summary>
        private int _Status;        
        private AccountInfoVModel _AccountInfo;
        private string _Avatar;
        private string _ConnectionId;
        private string _Department;
        /// <summary>
        /// Replacing TransKeys or BelongKeys with a new array notifies bindings, but editing their
        /// elements does not.
        /// </summary>
        private string[] _TransKeys;

        public string Email { get { return this._Email; } set { this.SetProperty<string>(ref this._Email, value, "Email"); } }
        public string UserName { get { return this._UserName; } set { this.SetProperty<string>(ref this._UserName, value, "UserName"); } }
        public bool IsLogged { get { return this._IsLogged; } set { this.SetProperty<bool>(ref this._IsLogged, value, "IsLogged"); } }
        public bool IsUsed { get { return this._IsUsed; } set { this.SetProperty<bool>(ref this._IsUsed, value, "IsUsed"); } }
        public string[] BelongKeys { get { return this._BelongKeys; } set { this.SetProperty<string[]>(ref this._BelongKeys, value, "BelongKeys"); } }
        public ConfigVModel Config { get { return this._Config; } set { this.SetProperty<ConfigVModel>(ref this._Config, value, "Config"); } }
        public ConfigVModel ConfigAll { get { return this._ConfigAll; } set { this.SetProperty<ConfigVModel>(ref this._ConfigAll, value, "ConfigAll"); } }
        public string Key { get { return this._Key; } set { this.SetProperty<string>(ref this._Key, value, "Key"); } }
        public int Status { get { return this._Status; } set { this.SetProperty<int>(ref this._Status, value, "Status"); } }        
        public AccountInfoVModel AccountInfo { get { return this._AccountInfo; } set { this.SetProperty<AccountInfoVModel>(ref this._AccountInfo, value, "AccountInfo"); } }
        public string Avatar { get { return this._Avatar; } set { this.SetProperty<string>(ref this._Avatar, value, "Avatar"); } }
        public string ConnectionId { get { return this._ConnectionId; } set { this.SetProperty<string>(ref this._ConnectionId, value, "ConnectionId"); } }
        public string Department { get { return this._Department; } set { this.SetProperty<string>(ref this._Department, value, "Department"); } }
        public string[] TransKeys { get { return this._TransKeys; } set { this.SetProperty<string[]>(ref this._TransKeys, value, "TransKeys"); } }
    }
}
