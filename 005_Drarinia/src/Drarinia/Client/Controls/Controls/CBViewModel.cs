using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.MapModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Drarinia.Client.Controls.Controls
{
    /// <summary>
    /// The entries of a LangComboBox: all of them (SourceList, Menus) and those the typed text
    /// keeps (Lists). DropDownType is "Combo" or "Menu".
    /// </summary>
    public class CBViewModel : ViewModelBase
    {
        private ObservableCollection<MenuInfoVModel> _lists;

        public CBViewModel(List<MenuInfoVModel> items, string dropDownType)
        {
            SourceList = items;
            Menus = items;
            Lists = new ObservableCollection<MenuInfoVModel>(items);
            DropDownType = dropDownType;
        }

        public List<MenuInfoVModel> SourceList { get; }

        public IEnumerable<MenuInfoVModel> Menus { get; }

        public ObservableCollection<MenuInfoVModel> Lists
        {
            get { return _lists; }
            set
            {
                _lists = value;
                RaisePropertyChanged("Lists");
            }
        }

        public string DropDownType { get; }
    }
}
