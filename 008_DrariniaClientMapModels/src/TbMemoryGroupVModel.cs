/*
 * Links an Id to a MemoryId with SrcLangNo and TgtLangNo integers, all as bindable properties
 * whose setters notify through Prism's SetProperty on change.
 */
namespace Drarinia.Client.MapModels
{
    using Newtonsoft.Json;
    using Prism.Commands;
    using Prism.Mvvm;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;
    public class TbMemoryGroupVModel : BindableBase
    {
        private string _Id;
        private string _MemoryId;
        /// <summary>
        /// SrcLangNo and TgtLangNo default to 0 and are not checked against each other, so both may
        /// hold the same number.
        /// </summary>
        private int _SrcLangNo;
        private int _TgtLangNo;

        public string Id { get { return this._Id; } set { this.SetProperty<string>(ref this._Id, value, "Id"); } }
        public string MemoryId { get { return this._MemoryId; } set { this.SetProperty<string>(ref this._MemoryId, value, "MemoryId"); } }
        public int SrcLangNo { get { return this._SrcLangNo; } set { this.SetProperty<int>(ref this._SrcLangNo, value, "SrcLangNo"); } }
        public int TgtLangNo { get { return this._TgtLangNo; } set { this.SetProperty<int>(ref this._TgtLangNo, value, "TgtLangNo"); } }
    }
}
