using Drarinia.Client.EntityModels.Enums;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Drarinia.Client.Common.ViewModel
{
    /// <summary>
    /// The base of every screen's view model: change notification, the busy overlay and the
    /// translation state it shows, the loaded and unloaded actions of its view, the message
    /// subscriptions it owns, and validation of properties by their attributes.
    /// </summary>
    public class ViewModelBase : BindableBase, INotifyDataErrorInfo
    {
        private readonly Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();
        private bool _isShowWaiting;
        private bool _isCancel;
        private bool _showCancel;
        private bool _allowCancel;
        private bool _isValid;
        private bool _isTranslating;
        private string _transFileName;
        private TransFileType _transFileType;
        private string _translatePercent;
        private string _title;

        /// <summary>
        /// The message subscriptions of this view model and its view; UnLoadedAction ends them.
        /// </summary>
        public List<SubscriptionToken> SubscriptionTokens = new List<SubscriptionToken>();

        public ViewModelBase()
        {
            LoadedCommand = new RelayCommand(() => LoadedAction());
        }

        public RelayCommand LoadedCommand { get; set; }

        public bool IsLoadedReady { get; set; }

        /// <summary>
        /// Shows the busy overlay.
        /// </summary>
        public bool IsShowWaiting { get => _isShowWaiting; set => SetProperty(ref _isShowWaiting, value); }

        public bool IsCancel { get => _isCancel; set => SetProperty(ref _isCancel, value); }

        public bool ShowCancel { get => _showCancel; set => SetProperty(ref _showCancel, value); }

        public bool AllowCancel { get => _allowCancel; set => SetProperty(ref _allowCancel, value); }

        /// <summary>
        /// Set by ValidateProperty when a validated property has an error.
        /// </summary>
        public bool IsValid { get => _isValid; set => SetProperty(ref _isValid, value); }

        public bool IsTranslating { get => _isTranslating; set => SetProperty(ref _isTranslating, value); }

        public string TransFileName { get => _transFileName; set => SetProperty(ref _transFileName, value); }

        public TransFileType TransFileType { get => _transFileType; set => SetProperty(ref _transFileType, value); }

        public string TranslatePercent { get => _translatePercent; set => SetProperty(ref _translatePercent, value); }

        public string Title { get => _title; set => SetProperty(ref _title, value); }

        /// <summary>
        /// Runs when the view is loaded; it makes the view model's message subscriptions.
        /// </summary>
        public virtual void LoadedAction()
        {
            InitAggs();
        }

        /// <summary>
        /// Runs when the view is unloaded; it ends the subscriptions made for the view.
        /// </summary>
        public virtual void UnLoadedAction()
        {
            SubscriptionTokens.ForEach(token => token.Dispose());
            SubscriptionTokens.Clear();
        }

        /// <summary>
        /// Subscribes the messages this view model handles.
        /// </summary>
        public virtual void InitAggs()
        {
        }

        /// <summary>
        /// Checks the value against the validation attributes of the property and records the
        /// errors the view shows.
        /// </summary>
        protected void ValidateProperty(object value, string propertyName)
        {
            var results = new List<ValidationResult>();
            Validator.TryValidateProperty(value, new ValidationContext(this) { MemberName = propertyName }, results);
            _errors[propertyName] = results.Select(r => r.ErrorMessage).ToList();
            IsValid = _errors.Values.Any(e => e.Count > 0);
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public bool HasErrors => _errors.Values.Any(e => e.Count > 0);

        public IEnumerable GetErrors(string propertyName)
        {
            return propertyName != null && _errors.TryGetValue(propertyName, out var errors) ? errors : null;
        }
    }
}
