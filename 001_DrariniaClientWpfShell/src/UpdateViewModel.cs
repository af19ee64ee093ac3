/*
 * Asks an update server, on a background task, whether the given version needs an update for a
 * domain type. It reports the outcome both through UpdateAction and through the returned tuple.
 * UpdateAction must be assigned before CheckUpdate is called. DownLoadPercent raises a change
 * notification on every set for bound views.
 */
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.ViewModel;
using Lib.Update.Client;
using Lib.Update.DataContract;
using System;
using System.Configuration;
using System.Threading.Tasks;
using Lib.Log;

namespace Drarinia.Client.Wpf.Shell
{
    class UpdateViewModel : ViewModelBase
    {
        public bool NeedUpdate { get; set; }
        public Action<bool, bool> UpdateAction { get; set; }

        Version _version = null;
        string _tmpPath = null;

        
        public UpdateViewModel(Version version, string excutePath, string updateServer,string domainType, string tmpPath)
        {
            _version = version;
            _updateServer = updateServer;
            _domainType = domainType;
            _tmpPath = tmpPath;
        }

        
        #region 属性

        private string _updateServer;
        private string _domainType;
        private double _DownLoadPercent;
        public double DownLoadPercent
        {
            get
            {
                return _DownLoadPercent;
            }
            set
            {
                _DownLoadPercent = value;
                RaisePropertyChanged("DownLoadPercent");
            }
        }

        #endregion
        public Task<(bool NeedUpdate,bool HasError)> CheckUpdate()
        {
            return Task.Run(async () =>
            {
                try
                {
                    // UpdatePort is read from the app settings. A missing or non-numeric value
                    // throws here and is reported through the error path.
                    Log.Info($"CheckUpdate->{_updateServer},{int.Parse(ConfigurationManager.AppSettings["UpdatePort"])},{_tmpPath},{_domainType}");
                    ClientManager.Init(_updateServer, int.Parse(ConfigurationManager.AppSettings["UpdatePort"]),_tmpPath, _domainType);
                    CheckVersionResult ret = await ClientManager.Proxy.CheckVersionAsync(_version, _domainType);
                    this.NeedUpdate = ret.NeedUpdate;
                    // The first flag says whether an update is needed and the second whether an
                    // error occurred.
                    UpdateAction.Invoke(NeedUpdate, false);
                }
                catch (Exception ex)
                {
                    Log.Error("更新服务器错误！->" + _updateServer, ex);
                    UpdateAction.Invoke(false, true);
                    return (false,true);
                }

                // This line is only reached on success, so no UpdateServerFinished message is sent
                // when the check fails.
                MessageBase.Notify("UpdateServerFinished", "");

                return (NeedUpdate,false);
            });
        }
    }
}
