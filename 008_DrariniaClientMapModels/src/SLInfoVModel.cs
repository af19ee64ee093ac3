/*
 * Carries a flat set of values as bindable properties: a user name, two flags, key and role-id
 * arrays, a Since and Expiry date pair, the integers AppType, Unitprice and SubAccountNum, a group
 * and language codes. Each setter hands the value to Prism's SetProperty, which stores it and
 * raises PropertyChanged only when it differs from the current one. No setter checks or links the
 * values, so Expiry may lie before Since.
 */
namespace Drarinia.Client.MapModels
{
    using Newtonsoft.Json;
    using Prism.Commands;
    using Prism.Mvvm;
    using System;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;
    public class SLInfoVModel : BindableBase
    {
        private string _UserName;
        private bool _IsLogged;
        private bool _IsUsed;
        /// <summary>
        /// Arrays compare by reference in SetProperty, so changing an element in place raises
        /// nothing. Assign a new array to refresh bindings.
        /// </summary>
        private string[] _BelongKeys;
        private string _Key;
        private string[] _RoleIds;
        /// <summary>
        /// Dates that are never set hold DateTime.MinValue, not null.
        /// </summary>
        private DateTime _Since;
        private DateTime _Expiry;
        private int _AppType;
        private int _Unitprice;
        private string _Group;
        private string[] _LangCodes;
        private int _SubAccountNum;

        /// <summary>
        /// The string given to SetProperty is the name raised in PropertyChanged. It must match the
        /// property name, or bindings to that property will not refresh.
        /// </summary>
        public string UserName { get { return this._UserName; } set { this.SetProperty<string>(ref this._UserName, value, "UserName"); } }
        public bool IsLogged { get { return this._IsLogged; } set { this.SetProperty<bool>(ref this._IsLogged, value, "IsLogged"); } }
        public bool IsUsed { get { return this._IsUsed; } set { this.SetProperty<bool>(ref this._IsUsed, value, "IsUsed"); } }
        public string[] BelongKeys { get { return this._BelongKeys; } set { this.SetProperty<string[]>(ref this._BelongKeys, value, "BelongKeys"); } }
        public string Key { get { return this._Key; } set { this.SetProperty<string>(ref this._Key, value, "Key"); } }
        public string[] RoleIds { get { return this._RoleIds; } set { this.SetProperty<string[]>(ref this._RoleIds, value, "RoleIds"); } }
        public DateTime Since { get { return this._Since; } set { this.SetProperty<DateTime>(ref this._Since, value, "Since"); } }
        public DateTime Expiry { get { return this._Expiry; } set { this.SetProperty<DateTime>(ref this._Expiry, value, "Expiry"); } }
        public int AppType { get { return this._AppType; } set { this.SetProperty<int>(ref this._AppType, value, "AppType"); } }
        public int Unitprice { get { return this._Unitprice; } set { this.SetProperty<int>(ref this._Unitprice, value, "Unitprice"); } }
        public string Group { get { return this._Group; } set { this.SetProperty<string>(ref this._Group, value, "Group"); } }
        public string[] LangCodes { get { return this._LangCodes; } set { this.SetProperty<string[]>(ref this._LangCodes, value, "LangCodes"); } }
        public int SubAccountNum { get { return this._SubAccountNum; } set { this.SetProperty<int>(ref this._SubAccountNum, value, "SubAccountNum"); } }
    }
}
