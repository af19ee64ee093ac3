/*
 * Registers this module's views with Prism regions when the module is initialized: the Login view
 * goes into "LoginRegion", and the two notification views go into the small and big notification
 * regions.
 */
using Prism.Modularity;
using Prism.Regions;
using Drarinia.Client.Modules.LoginV2.Views;

namespace Drarinia.Client.Modules.LoginV2
{
    public class LoginV2Module : IModule
    {
        private IRegionManager _regionManager;

        public LoginV2Module(RegionManager regionManager)
        {
            _regionManager = regionManager;
        }
        public void Initialize()
        {
            _regionManager.RegisterViewWithRegion("LoginRegion", typeof(Login));
            _regionManager.RegisterViewWithRegion("SmallNotifyRegion", typeof(NotifyCornerView));
            _regionManager.RegisterViewWithRegion("BigNotifyRegion", typeof(NotifyListView));
        }
    }
}
