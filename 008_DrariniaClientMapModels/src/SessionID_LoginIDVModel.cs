/*
 * Gathers session values into one bindable object: server and session ids, a token, login and user
 * names, group, role and post strings, login and expiry times, flags, several observable
 * collections, and a nested SSInfoVModel under SS. Every property goes through Prism's
 * SetProperty, so PropertyChanged fires only when the stored value or reference changes. The
 * collection properties add a second channel: adding or removing items raises CollectionChanged on
 * the collection itself, while assigning a new collection raises PropertyChanged. Nothing here
 * fills, validates or relates the fields.
 */
namespace Drarinia.Client.MapModels
{
    using Newtonsoft.Json;
    using Prism.Commands;
    using Prism.Mvvm;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;
    public class SessionID_LoginIDVModel : BindableBase
    {
        private string _ServerId;
        private int _userType;
        private string _loginName;
        private string _userName;
        private string _userGroup;
        private DateTime _loginDateTime;
        private int _status;
        private string[] _BelongKeys;
        /// <summary>
        /// The collections start as null, so code that adds items must assign a collection first.
        /// </summary>
        private ObservableCollection<PermissionsVModel> _Permissions;
        private ObservableCollection<Role_LowerVModel> _Per;
        private bool _IsActived;
        private string _token;
        private string _SessionId;
        /// <summary>
        /// SS holds a reference to an SSInfoVModel. Property changes inside it raise events on that
        /// object, not on this one.
        /// </summary>
        private SSInfoVModel _SS;
        /// <summary>
        /// Expiry and loginDateTime default to DateTime.MinValue when never set, and no setter
        /// compares them.
        /// </summary>
        private DateTime _Expiry;
        private string _Role;
        private ObservableCollection<DepVModel> _Department;
        private bool _IsDepManger;
        private string _JobNumber;
        private string _Post;
        private string _ClassDep;

        public string ServerId { get { return this._ServerId; } set { this.SetProperty<string>(ref this._ServerId, value, "ServerId"); } }
        /// <summary>
        /// The lower-case property names are also the names sent in PropertyChanged, so bindings
        /// must use them exactly. For example, a binding must use userType, not UserType.
        /// </summary>
        public int userType { get { return this._userType; } set { this.SetProperty<int>(ref this._userType, value, "userType"); } }
        public string loginName { get { return this._loginName; } set { this.SetProperty<string>(ref this._loginName, value, "loginName"); } }
        public string userName { get { return this._userName; } set { this.SetProperty<string>(ref this._userName, value, "userName"); } }
        public string userGroup { get { return this._userGroup; } set { this.SetProperty<string>(ref this._userGroup, value, "userGroup"); } }
        public DateTime loginDateTime { get { return this._loginDateTime; } set { this.SetProperty<DateTime>(ref this._loginDateTime, value, "loginDateTime"); } }
        public int status { get { return this._status; } set { this.SetProperty<int>(ref this._status, value, "status"); } }
        public string[] BelongKeys { get { return this._BelongKeys; } set { this.SetProperty<string[]>(ref this._BelongKeys, value, "BelongKeys"); } }
        public ObservableCollection<PermissionsVModel> Permissions { get { return this._Permissions; } set { this.SetProperty<ObservableCollection<PermissionsVModel>>(ref this._Permissions, value, "Permissions"); } }
        public ObservableCollection<Role_LowerVModel> Per { get { return this._Per; } set { this.SetProperty<ObservableCollection<Role_LowerVModel>>(ref this._Per, value, "Per"); } }
        public bool IsActived { get { return this._IsActived; } set { this.SetProperty<bool>(ref this._IsActived, value, "IsActived"); } }
        public string token { get { return this._token; } set { this.SetProperty<string>(ref this._token, value, "token"); } }
        public string SessionId { get { return this._SessionId; } set { this.SetProperty<string>(ref this._SessionId, value, "SessionId"); } }
        public SSInfoVModel SS { get { return this._SS; } set { this.SetProperty<SSInfoVModel>(ref this._SS, value, "SS"); } }
        public DateTime Expiry { get { return this._Expiry; } set { this.SetProperty<DateTime>(ref this._Expiry, value, "Expiry"); } }
        public string Role { get { return this._Role; } set { this.SetProperty<string>(ref this._Role, value, "Role"); } }
        /// <summary>
        /// Department is a collection of DepVModel, while ClassDep and Post are single strings, and
        /// nothing ties them together.
        /// </summary>
        public ObservableCollection<DepVModel> Department { get { return this._Department; } set { this.SetProperty<ObservableCollection<DepVModel>>(ref this._Department, value, "Department"); } }
        public bool IsDepManger { get { return this._IsDepManger; } set { this.SetProperty<bool>(ref this._IsDepManger, value, "IsDepManger"); } }
        public string JobNumber { get { return this._JobNumber; } set { this.SetProperty<string>(ref this._JobNumber, value, "JobNumber"); } }
        public string Post { get { return this._Post; } set { this.SetProperty<string>(ref this._Post, value, "Post"); } }
        public string ClassDep { get { return this._ClassDep; } set { this.SetProperty<string>(ref this._ClassDep, value, "ClassDep"); } }
    }
}
