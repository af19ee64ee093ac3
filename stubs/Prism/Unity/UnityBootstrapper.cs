// Stand-in for Prism (not served by any registry): the start-up sequence of a Prism program over
// the Unity container: module catalog, container, shell, modules.
using System.Linq;
using System.Windows;
using Prism.Events;
using Prism.Modularity;
using Prism.Mvvm;
using Prism.Regions;
using Unity;
using Unity.Lifetime;

namespace Prism.Unity
{
    public abstract class UnityBootstrapper
    {
        protected IUnityContainer Container { get; private set; }

        protected IModuleCatalog ModuleCatalog { get; private set; }

        /// <summary>
        /// Makes the shell, the main window.
        /// </summary>
        protected abstract DependencyObject CreateShell();

        protected virtual void InitializeShell()
        {
        }

        /// <summary>
        /// Registers the container itself and, as singletons, the event aggregator, the region
        /// manager, the module catalog and the module manager.
        /// </summary>
        protected virtual void ConfigureContainer()
        {
            Container.RegisterInstance<IUnityContainer>(Container);
            Container.RegisterType<IEventAggregator, EventAggregator>(new ContainerControlledLifetimeManager());
            var regionManager = new RegionManager();
            Container.RegisterInstance<IRegionManager>(regionManager);
            Container.RegisterInstance(regionManager);
            Container.RegisterInstance(ModuleCatalog);
            Container.RegisterType<IModuleManager, ModuleManager>(new ContainerControlledLifetimeManager());
        }

        protected virtual void ConfigureModuleCatalog()
        {
        }

        public void Run()
        {
            ModuleCatalog = new ModuleCatalog();
            ConfigureModuleCatalog();
            Container = new UnityContainer();
            ConfigureContainer();
            RegionManager.ViewFactory = type => Container.Resolve(type);
            ViewModelLocator.SetDefaultViewModelFactory(type => Container.Resolve(type));
            var shell = CreateShell();
            if (shell is Window window && Application.Current != null && Application.Current.MainWindow == null)
                Application.Current.MainWindow = window;
            InitializeShell();
            var moduleManager = Container.Resolve<IModuleManager>();
            if (moduleManager is ModuleManager manager)
            {
                manager.Run();
            }
            else
            {
                foreach (var module in ModuleCatalog.Modules.Where(m => m.InitializationMode == InitializationMode.WhenAvailable))
                    moduleManager.LoadModule(module.ModuleName);
            }
        }
    }
}
