/*
 * Holds a code and an FName string as two bindable properties. Each setter raises PropertyChanged
 * through Prism's SetProperty only when the new string differs by value from the stored one.
 */
namespace Drarinia.Client.MapModels
{
    using Newtonsoft.Json;
    using Prism.Commands;
    using Prism.Mvvm;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;
    public class System_FunctionVModel : BindableBase
    {
        private string _Code;
        private string _FName;

        public string Code { get{ return this._Code; } set { this.SetProperty<string>(ref this._Code, value, "Code"); }}
        public string FName { get{ return this._FName; } set { this.SetProperty<string>(ref this._FName, value, "FName"); }}
    }
}
