/*
 * Configures Prism startup with Unity. It registers a singleton command set and the event
 * aggregator, catalogs two modules (one loaded on demand by name), then resolves the login window
 * and shows it as the shell.
 */
using Unity;
using Unity.Lifetime;
using Prism.Unity;
using System.Windows;
using Drarinia.Client.Common.Base;
using Drarinia.Client.ICommand;
using Drarinia.Client.Modules.Components;
using Drarinia.Client.Modules.LoginV2;
using Drarinia.Client.Wpf.Shell.Views;

namespace Drarinia.Client.Wpf.Shell
{
    class Bootstrapper: UnityBootstrapper
    {
        protected override DependencyObject CreateShell()
        {
            // Publishes the aggregator through the static helper before the window is resolved, so
            // code run while it is constructed can already reach it.
            EventAggregatorHelper.EventAggregator = Container.Resolve<Prism.Events.IEventAggregator>();
            return Container.Resolve<LoginMain>();

        }
        protected override void InitializeShell()
        {
            Application.Current.MainWindow.Show();
        }

        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();
            Container.RegisterType<IApplicationCommands, ApplicationCommands>(new ContainerControlledLifetimeManager());
            // Also exposes the same aggregator instance under the name "EventAggregator" for named
            // resolves.
            Container.RegisterInstance(typeof(Prism.Events.IEventAggregator), "EventAggregator", Container.Resolve<Prism.Events.IEventAggregator>(), new ContainerControlledLifetimeManager());

        }

        protected override void ConfigureModuleCatalog()
        {
            var moduleCatalog = (Prism.Modularity.ModuleCatalog)ModuleCatalog;

            moduleCatalog.AddModule(typeof(ComponentsModule));

            var moduleType = typeof(LoginV2Module);
            // ModuleName becomes "LoginV2Module", the exact string that LoginMain.LoadLoginAction
            // passes to LoadModule.
            moduleCatalog.AddModule(new Prism.Modularity.ModuleInfo
            {
                ModuleName = moduleType.Name,
                ModuleType = moduleType.AssemblyQualifiedName,
                InitializationMode = Prism.Modularity.InitializationMode.OnDemand
            });
        }
    }
}
