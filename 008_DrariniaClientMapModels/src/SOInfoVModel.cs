/*
 * Carries bindable values: a use flag, two integer counts, a Since and Expiry date pair and a free
 * flag. Each one raises PropertyChanged through Prism's SetProperty only when its value changes.
 */
namespace Drarinia.Client.MapModels
{
    using Newtonsoft.Json;
    using Prism.Commands;
    using Prism.Mvvm;
    using System;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;
    public class SOInfoVModel : BindableBase
    {
        private bool _IsUsed;
        private int _AvailableNumber;
        private int _AvailableWords;
        /// <summary>
        /// Unset dates hold DateTime.MinValue. No setter checks that Since comes before Expiry or
        /// that the counts are non-negative.
        /// </summary>
        private DateTime _Since;
        private DateTime _Expiry;
        private bool _IsFree;

        public bool IsUsed { get { return this._IsUsed; } set { this.SetProperty<bool>(ref this._IsUsed, value, "IsUsed"); } }
        public int AvailableNumber { get { return this._AvailableNumber; } set { this.SetProperty<int>(ref this._AvailableNumber, value, "AvailableNumber"); } }
        public int AvailableWords { get { return this._AvailableWords; } set { this.SetProperty<int>(ref this._AvailableWords, value, "AvailableWords"); } }
        public DateTime Since { get { return this._Since; } set { this.SetProperty<DateTime>(ref this._Since, value, "Since"); } }
        public DateTime Expiry { get { return this._Expiry; } set { this.SetProperty<DateTime>(ref this._Expiry, value, "Expiry"); } }
        public bool IsFree { get { return this._IsFree; } set { this.SetProperty<bool>(ref this._IsFree, value, "IsFree"); } }
    }
}
