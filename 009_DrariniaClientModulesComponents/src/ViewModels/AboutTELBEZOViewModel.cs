/*
 * Fills an about panel. When the view loads, it awaits the remaining-word count and the due date
 * from the remote proxy. It then copies the cached user name, the domain type and the localized
 * labels into bindable string properties. Each setter stores its value and raises PropertyChanged
 * under the property's own name, so the view refreshes field by field. For the KR country region,
 * the company, basic and website texts come from KR label variants, and the license and
 * allowed-content texts are set to empty strings. Every other region uses the default labels. The
 * two commands only raise popup interaction requests and read nothing back.
 */
namespace Drarinia.Client.Modules.Components.ViewModels
{
    using System;
    using System.Threading.Tasks;
    using Drarinia.Client.Basic;
    using Drarinia.Client.Common;
    using Drarinia.Client.Common.ViewModel;
    using Drarinia.Client.EntityModels.Login;
    using Drarinia.Core.ClientService.Client;
    using Drarinia.Core.ClientService.Model;
    using Prism.Interactivity.InteractionRequest;
            using Prism.Events;
    using Drarinia.Client.EntityModels;
    using Drarinia.Client.Service;
    using Drarinia.Core.Model;
    using Drarinia.Client.Common.Base;
    using Drarinia.Client.Service.WcfService;

    public class AboutTELBEZOViewModel : ViewModelBase
    {
        /// <summary>
        /// Raised by ShowLinsenceCommand with an empty title; its callback body is empty, so the
        /// popup result is discarded.
        /// </summary>
        public InteractionRequest<ICallBackNotification> CallTELBEZOLinsenceRequest { get; set; }
        /// <summary>
        /// Raised by ShowTELBEZO666WebCommand with an empty title; the callback ignores the result, so
        /// nothing is read back from the popup.
        /// </summary>
        public InteractionRequest<ICallBackNotification> CallTELBEZOWebFrameRequest { get; set; }

        #region    -------绑定指令---------
        /// <summary>
        /// Label texts already composed for display in LoadedAction; each is exposed by a property
        /// whose name can differ from the field's, e.g. AboutBasic reads and writes
        /// StringLabel_Basic.
        /// </summary>
        private string StringLabel_AboutAllowContent;
        private string StringLabel_Basic;
        private string StringLabel_CurrentRemain;
        private string StringLabel_Due;
        private string StringLabel_AboutWeb;
        private string StringLabel_AboutCompanyWebSite;
        private string StringLabel_AboutCompany;
        private string StringLabel_AboutVersion;

        /// <summary>
        /// Account data shown on the panel, all kept as preformatted strings rather than numbers or
        /// dates.
        /// </summary>
        private string _AboutViewLicense;
        private string _domainType;
        private string _userName;
        private string _remainWordsCount;
        private string _dueDate;

        /// <summary>
        /// The interaction requests are created here so they already exist when the view binds to
        /// them; the command lambdas capture them and raise them only when executed.
        /// </summary>
        public AboutTELBEZOViewModel()
        {
            CallTELBEZOLinsenceRequest = new InteractionRequest<Common.ViewModel.ICallBackNotification>();
            CallTELBEZOWebFrameRequest = new InteractionRequest<Common.ViewModel.ICallBackNotification>();
            ShowLinsenceCommand = new RelayCommand(() =>
            {
                string currentOption = "";
                CallTELBEZOLinsenceRequest.Raise(
                    new CallBackNotification
                    {
                        Title = currentOption,
                    },
                    r =>
                    {
                    });

            }
                );

            ShowTELBEZO666WebCommand = new RelayCommand(() =>
            {
                string currentOption = "";
                CallTELBEZOWebFrameRequest.Raise(
                    new CallBackNotification
                    {
                        Title = currentOption,
                    },
                    r =>
                    {
                    });

            }
            );
        }

        public RelayCommand ShowLinsenceCommand { get; set; }
        public RelayCommand ShowTELBEZO666WebCommand { get; set; }
        #endregion

        #region Override
        /// <summary>
        /// Because it is async void, the caller cannot await it; every property below is assigned
        /// only after the word-count request completes, so until then the view keeps showing the
        /// previous values.
        /// </summary>
        public async override void LoadedAction()
        {
            base.LoadedAction();

            UserWord userWord=await GetLeftWordsCount();
            RemainWordsCount = userWord.RemainWords.ToString();
            // A missing due date becomes an empty string; otherwise the date is formatted as a
            // four-digit year, two-digit month and two-digit day joined by hyphens, whatever the
            // label language.
            DueDate =  !userWord .DateDue.HasValue?"":userWord.DateDue.Value.ToString("yyyy-MM-dd");
            UserName = StaticService.CacheService.Current.User.UserName;
            DomainType = StaticService.CacheService.Current.DomainType.ToString();
            // Labels get a trailing ": " so the view can place the value right after them.
            CurrentRemain = LanguageManager.Lang.StringLabel_CurrentRemain + ": ";
            // Strips surrounding parentheses before adding the colon: a label "(Due)" becomes
            // "Due)" after the first Trim, "Due" after the second, then "Due: ". Trim only removes
            // characters at the ends, so inner parentheses stay.
            Due = LanguageManager.Lang.StringLabel_Due.Trim(new char[] { '(' }).Trim(new char[] { ')' }) + ": ";
            AboutWeb = LanguageManager.Lang.StringLabel_AboutWeb;
            // In the KR branch the view receives empty strings, not nulls, for the license and
            // allowed-content texts.
            if (CountryBase.CountryRegion == CountryRegion.KR) {
                AboutCompany = LanguageManager.Lang.StringLabel_AboutCompanyKR;
                AboutViewLicense = "";
                AboutBasic = LanguageManager.Lang.StringLabel_AboutBasicKR;
                AboutAllowContent = "";
                AboutCompanyWebSite = LanguageManager.Lang.StringLabel_AboutCompanyWebSiteKR;
            }else
            {
                AboutCompany = LanguageManager.Lang.StringLabel_AboutCompany;
                AboutViewLicense = LanguageManager.Lang.StringLabel_AboutViewLicense;
                AboutBasic = LanguageManager.Lang.StringLabel_AboutBasic;
                AboutAllowContent = LanguageManager.Lang.StringLabel_AboutAllowContent;
                AboutCompanyWebSite = LanguageManager.Lang.StringLabel_AboutCompanyWebSite;
            }
            // AboutVersion is assigned the same way whatever the region.
            AboutVersion = LanguageManager.Lang.StringLabel_AboutVersion;
        }
        #endregion
        /// <summary>
        /// 获取剩余词条
        /// </summary>
        private async Task<UserWord> GetLeftWordsCount()
        {
            // Passes this view model and the proxy's pending task to ExecuteRequestAsync and
            // returns the UserWord it yields; LoadedAction then reads RemainWords and DateDue from
            // it.
            return await AsyncExtessions.ExecuteRequestAsync(this,
                ClientManager.Proxy.GetRemainWordsAsync(), null);
        }
        /// <summary>
        /// This setter and all below assign unconditionally and raise PropertyChanged on every set,
        /// even when the value is unchanged; the literal name passed must match the property name
        /// for bindings to update.
        /// </summary>
        public string AboutAllowContent
        {
            get
            {
                return StringLabel_AboutAllowContent;
            }
            set
            {
                StringLabel_AboutAllowContent = value;
                this.RaisePropertyChanged("AboutAllowContent");
            }
        }

        public string AboutBasic
        {
            get
            {
                return StringLabel_Basic;
            }
            set
            {
                StringLabel_Basic = value;
                this.RaisePropertyChanged("AboutBasic");
            }
        }
        public string CurrentRemain
        {
            get
            {
                return StringLabel_CurrentRemain;
            }
            set
            {
                StringLabel_CurrentRemain = value;
                this.RaisePropertyChanged("CurrentRemain");
            }
        }

        public string Due
        {
            get
            {
                return StringLabel_Due;
            }
            set
            {
                StringLabel_Due = value;
                this.RaisePropertyChanged("Due");
            }
        }

        public string AboutWeb
        {
            get
            {
                return StringLabel_AboutWeb;
            }
            set
            {
                StringLabel_AboutWeb = value;
                this.RaisePropertyChanged("AboutWeb");
            }
        }

        public string AboutCompanyWebSite
        {
            get
            {
                return StringLabel_AboutCompanyWebSite;
            }
            set
            {
                StringLabel_AboutCompanyWebSite = value;
                this.RaisePropertyChanged("AboutCompanyWebSite");
            }
        }

        public string AboutCompany
        {
            get
            {
                return StringLabel_AboutCompany;
            }
            set
            {
                StringLabel_AboutCompany = value;
                this.RaisePropertyChanged("AboutCompany");
            }
        }

        public string AboutVersion
        {
            get
            {
                return StringLabel_AboutVersion;
            }
            set
            {
                StringLabel_AboutVersion = value;
                this.RaisePropertyChanged("AboutVersion");
            }
        }

        /// <summary>
        /// Holds the license label text; LoadedAction sets it to an empty string for the KR region.
        /// </summary>
        public string AboutViewLicense
        {
            get { return _AboutViewLicense; }
            set
            {
                _AboutViewLicense = value;
                this.RaisePropertyChanged("AboutViewLicense");
            }
        }

        public string DomainType
        {
            get { return _domainType; }
            set
            {
                _domainType = value;
                this.RaisePropertyChanged("DomainType");
            }
        }

        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                this.RaisePropertyChanged("UserName");
            }
        }

        /// <summary>
        /// Set from UserWord.RemainWords via ToString, so the view gets the number as text.
        /// </summary>
        public string RemainWordsCount
        {
            get { return _remainWordsCount; }
            set
            {
                _remainWordsCount = value;
                this.RaisePropertyChanged("RemainWordsCount");
            }
        }

        public string DueDate
        {
            get { return _dueDate; }
            set
            {
                _dueDate = value;
                this.RaisePropertyChanged("DueDate");
            }
        }
    }
}
