/*
 * Holds bindable view models for session data: configuration messages and limits, account and role
 * details, permissions, and the Dep and Group entries. Each class keeps private fields behind
 * properties whose setters go through Prism's SetProperty, which assigns the value and raises
 * PropertyChanged only when it changes under default equality. Plain arrays, lists and
 * dictionaries compare by reference there. Swapping in a new instance notifies, while edits inside
 * an existing one do not. The classes carry no behavior and no shared state.
 */
namespace Drarinia.Client.MapModels
{
    using CYVATEC.SesameSpell.Entity;
    using Newtonsoft.Json.Linq;
    using Prism.Mvvm;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Bindable mirror of CYVATEC Config.
    /// </summary>
    public class ConfigVModel : BindableBase
    {
        /// <summary>
        /// Writing an element of this array in place raises no PropertyChanged. Bindings refresh
        /// only when a new array is assigned.
        /// </summary>
        private string[] _Language;
        private string _DisconnectMsg;
        private string _ConnectMsg;
        private string _LongMsg;
        private string _Script;
        private int _InviteType;
        private string _Css;
        private string _IntroductionMsg;
        private bool _IntroductionUsed;
        private int _LimitVisits;

        /// <summary>
        /// Every setter passes its property name as a literal. A renamed property needs its literal
        /// renamed too, or bindings wait for a name that is never raised.
        /// </summary>
        public string[] Language { get { return this._Language; } set { this.SetProperty<string[]>(ref this._Language, value, "Language"); } }
        public string DisconnectMsg { get { return this._DisconnectMsg; } set { this.SetProperty<string>(ref this._DisconnectMsg, value, "DisconnectMsg"); } }
        public string ConnectMsg { get { return this._ConnectMsg; } set { this.SetProperty<string>(ref this._ConnectMsg, value, "ConnectMsg"); } }
        public string LongMsg { get { return this._LongMsg; } set { this.SetProperty<string>(ref this._LongMsg, value, "LongMsg"); } }
        public string Script { get { return this._Script; } set { this.SetProperty<string>(ref this._Script, value, "Script"); } }
        public int InviteType { get { return this._InviteType; } set { this.SetProperty<int>(ref this._InviteType, value, "InviteType"); } }
        public string Css { get { return this._Css; } set { this.SetProperty<string>(ref this._Css, value, "Css"); } }
        public string IntroductionMsg { get { return this._IntroductionMsg; } set { this.SetProperty<string>(ref this._IntroductionMsg, value, "IntroductionMsg"); } }
        public bool IntroductionUsed { get { return this._IntroductionUsed; } set { this.SetProperty<bool>(ref this._IntroductionUsed, value, "IntroductionUsed"); } }
        public int LimitVisits { get { return this._LimitVisits; } set { this.SetProperty<int>(ref this._LimitVisits, value, "LimitVisits"); } }
    }

    /// <summary>
    /// Bindable mirror of CYVATEC AccountInfo.
    /// </summary>
    public class AccountInfoVModel : BindableBase
    {
        private string _SetId;
        private int _AgentsNum;
        /// <summary>
        /// DateTime equality compares ticks only. Assigning a value with the same ticks but a
        /// different Kind therefore counts as no change and raises nothing.
        /// </summary>
        private DateTime _Since;
        private DateTime _Expiry;
        private int _DialogsNum;
        /// <summary>
        /// _RoleIds is an array and _RoleIds2 is a List&lt;string&gt;, held in separate fields.
        /// Setting one leaves the other as it was.
        /// </summary>
        private string[] _RoleIds;
        private List<string> _RoleIds2;

        public string SetId { get { return this._SetId; } set { this.SetProperty<string>(ref this._SetId, value, "SetId"); } }
        public int AgentsNum { get { return this._AgentsNum; } set { this.SetProperty<int>(ref this._AgentsNum, value, "AgentsNum"); } }
        public DateTime Since { get { return this._Since; } set { this.SetProperty<DateTime>(ref this._Since, value, "Since"); } }
        public DateTime Expiry { get { return this._Expiry; } set { this.SetProperty<DateTime>(ref this._Expiry, value, "Expiry"); } }
        public int DialogsNum { get { return this._DialogsNum; } set { this.SetProperty<int>(ref this._DialogsNum, value, "DialogsNum"); } }
        public string[] RoleIds { get { return this._RoleIds; } set { this.SetProperty<string[]>(ref this._RoleIds, value, "RoleIds"); } }
        public List<string> RoleIds2 { get { return this._RoleIds2; } set { this.SetProperty<List<string>>(ref this._RoleIds2, value, "RoleIds2"); } }
    }

    /// <summary>
    /// Bindable mirror of CYVATEC Permissions.
    /// </summary>
    public class PermissionsVModel : BindableBase
    {
        private string _ItemURL;
        private DateTime _Since;
        private DateTime _Expiry;
        /// <summary>
        /// This holds Permission entities directly rather than view models. Changes to an
        /// individual permission raise no notification through this class.
        /// </summary>
        private List<Permission> _ItemPermission;

        public string ItemURL { get { return this._ItemURL; } set { this.SetProperty<string>(ref this._ItemURL, value, "ItemURL"); } }
        public DateTime Since { get { return this._Since; } set { this.SetProperty<DateTime>(ref this._Since, value, "Since"); } }
        public DateTime Expiry { get { return this._Expiry; } set { this.SetProperty<DateTime>(ref this._Expiry, value, "Expiry"); } }
        public List<Permission> ItemPermission { get { return this._ItemPermission; } set { this.SetProperty<List<Permission>>(ref this._ItemPermission, value, "ItemPermission"); } }
    }

    /// <summary>
    /// Bindable mirror of CYVATEC Role_Lower.
    /// </summary>
    public class Role_LowerVModel : BindableBase
    {
        /// <summary>
        /// _Id is a Newtonsoft JArray rather than a scalar id. Editing tokens inside the current
        /// array raises nothing here, since only the setter notifies.
        /// </summary>
        private JArray _Id;
        private string _RoleId;
        /// <summary>
        /// The outer ObservableCollection reports added and removed dictionaries. Changes to a
        /// dictionary's keys or to its string arrays are reported to no one.
        /// </summary>
        private ObservableCollection<Dictionary<string, string[]>> _Codes;
        private string _Name;
        private int _Type;
        private string _Address;
        private string _SystemName;
        private string[] _NameFunction;

        public JArray Id { get { return this._Id; } set { this.SetProperty<JArray>(ref this._Id, value, "Id"); } }
        public string RoleId { get { return this._RoleId; } set { this.SetProperty<string>(ref this._RoleId, value, "RoleId"); } }
        public ObservableCollection<Dictionary<string, string[]>> Codes { get { return this._Codes; } set { this.SetProperty<ObservableCollection<Dictionary<string, string[]>>>(ref this._Codes, value, "Codes"); } }
        public string Name { get { return this._Name; } set { this.SetProperty<string>(ref this._Name, value, "Name"); } }
        public int Type { get { return this._Type; } set { this.SetProperty<int>(ref this._Type, value, "Type"); } }
        public string Address { get { return this._Address; } set { this.SetProperty<string>(ref this._Address, value, "Address"); } }
        public string SystemName { get { return this._SystemName; } set { this.SetProperty<string>(ref this._SystemName, value, "SystemName"); } }
        public string[] NameFunction { get { return this._NameFunction; } set { this.SetProperty<string[]>(ref this._NameFunction, value, "NameFunction"); } }
    }

    /// <summary>
    /// Bindable mirror of CYVATEC Dep.
    /// </summary>
    public class DepVModel : BindableBase
    {
        private string _One;
        private string _Second;

        public string One { get { return this._One; } set { this.SetProperty<string>(ref this._One, value, "One"); } }
        public string Second { get { return this._Second; } set { this.SetProperty<string>(ref this._Second, value, "Second"); } }
    }

    /// <summary>
    /// Bindable mirror of CYVATEC Group.
    /// </summary>
    public class GroupVModel : BindableBase
    {
        private string _Code;
        private string _Name;

        public string Code { get { return this._Code; } set { this.SetProperty<string>(ref this._Code, value, "Code"); } }
        public string Name { get { return this._Name; } set { this.SetProperty<string>(ref this._Name, value, "Name"); } }
    }
}
