/*
 * Holds the bindable state of a screen built from control descriptions and colour choices. The
 * constructor seeds Models with one text-block entry and one button entry. ColorModels, ColorModel
 * and Themes start as null and are left for callers to fill. Every settable property raises a
 * change notification under its own name, so bound views refresh when it is replaced.
 */
using Drarinia.Client.Basic.Manager;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.Modules.LoginV2.Views;
using Drarinia.Client.MapModels;
using Drarinia.Client.MapModels.Entity;
using Drarinia.Core.ClientService.Client;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Drarinia.Client.Modules.LoginV2.ViewModels
{
    public class CreateUIViewModel:ViewModelBase
    {
        /// <summary>
        /// 控件数据
        /// </summary>
        ObservableCollection<ControlModel> _models;
        public ObservableCollection<ControlModel> Models 
        {
            get
            {
                return _models;
            }
            set
            {
                _models = value;
                // The string must match the property name exactly, or bindings to Models will not
                // refresh.
                RaisePropertyChanged("Models");
            }
        }
        /// <summary>
        /// 选中的颜色
        /// </summary>
        private ColorModel _ColorModel;
        public ColorModel ColorModel
        {
            get { return _ColorModel; }
            set
            {
                _ColorModel = value;
                RaisePropertyChanged("ColorModel");
            }
        }
        /// <summary>
        /// 颜色集合
        /// </summary>
        private ObservableCollection<ColorModel> _colorModels;

        public ObservableCollection<ColorModel> ColorModels
        {
            get { return _colorModels; }
            set
            {
                _colorModels = value;
                RaisePropertyChanged("ColorModels");
            }
        }
        /// <summary>
        /// 用于刷新模型对应的主题样式
        /// </summary>
        public List<Drarinia.Client.MapModels.StyleToColor> Themes { get; set; }
        /// <summary>
        /// 主题更换事件
        /// </summary>
        public RelayCommand ThemeChangedCommand { get; set; }


        public CreateUIViewModel()
        {
            ObservableCollection<ControlModel> models = new ObservableCollection<ControlModel>();
            models.Add(new TextBlockModel { Name = "TextBlock" });
            models.Add(new ButtonModel { Name = "Button" });
            // Assigning through the setter raises a Models notification even during construction;
            // the temporary list is copied into a new collection.
            Models = new ObservableCollection<ControlModel>(models);
            ThemeChangedCommand = new RelayCommand((obj) =>
            {

            });
        }
    }
    /// <summary>
    /// One selectable colour entry. Checked notifies on every set so a bound toggle follows it, but
    /// Name is a plain auto-property, so renaming after binding does not refresh the view.
    /// </summary>
    public class ColorModel : ViewModelBase
    {
        /// <summary>
        /// 是否选中
        /// </summary>
        private bool _checked;

        public bool Checked
        {
            get { return _checked; }
            set
            {
                _checked = value;
                RaisePropertyChanged("Checked");
            }
        }

        public string Name { get; set; }
    }
}
