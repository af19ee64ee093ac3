/*
 * Bindable model holding a system name and an identifier kept as a JSON array, raising change
 * notifications through Prism's SetProperty whenever either value is replaced.
 */
using Drarinia.Client.EntityModels;
using Drarinia.Core.Model;
using Newtonsoft.Json.Linq;
using Prism.Mvvm;
using System.ComponentModel.DataAnnotations;

namespace Drarinia.Client.MapModels
{
    public class TB_System_SubSysVModel : BindableBase
    {
        JArray _Id;
        public JArray Id
        {
            get => _Id;
            // Notification fires only when a different array instance is assigned; editing the
            // current JArray in place raises nothing.
            set => SetProperty(ref _Id, value);
        }
        string _SystemName;
        public string SystemName
        {
            get => _SystemName;
            set => SetProperty(ref _SystemName, value);
        }
    }
}
