using Drarinia.Client.Common.ViewModel;

namespace Drarinia.Client.Controls.Base
{
    /// <summary>
    /// The base of the models that stand for a state of the floating window; each state has its
    /// own data template.
    /// </summary>
    public class UIModel : ViewModelBase
    {
    }

    /// <summary>
    /// The translation ring with its percent.
    /// </summary>
    public class UIPercentModel : UIModel
    {
        private string _percent;

        public string Percent
        {
            get { return _percent; }
            set
            {
                _percent = value;
                RaisePropertyChanged("Percent");
            }
        }
    }

    public enum NotifyType
    {
        /// <summary>
        /// 普通操作通知
        /// </summary>
        OPERATORNORMAL
    }

    /// <summary>
    /// Shows or hides a small notice.
    /// </summary>
    public class NotifyData
    {
        public bool IsShow { get; set; }

        public SmallNotifyUIModel Info { get; set; }
    }
}
