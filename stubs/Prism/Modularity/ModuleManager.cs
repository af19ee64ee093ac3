// Stand-in for Prism (not served by any registry): modules, the parts of the program that are
// listed in a catalog and loaded by name, at start or when asked for.
using System;
using System.Collections.Generic;
using System.Linq;
using Unity;

namespace Prism.Modularity
{
    public interface IModule
    {
        void Initialize();
    }

    public enum InitializationMode
    {
        /// <summary>
        /// Loaded when the bootstrapper runs.
        /// </summary>
        WhenAvailable,

        /// <summary>
        /// Loaded only by IModuleManager.LoadModule.
        /// </summary>
        OnDemand
    }

    public class ModuleInfo
    {
        public string ModuleName { get; set; }

        /// <summary>
        /// The module's assembly-qualified type name.
        /// </summary>
        public string ModuleType { get; set; }

        public InitializationMode InitializationMode { get; set; }
    }

    public interface IModuleCatalog
    {
        IEnumerable<ModuleInfo> Modules { get; }

        void AddModule(ModuleInfo moduleInfo);
    }

    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<ModuleInfo> _modules = new List<ModuleInfo>();

        public IEnumerable<ModuleInfo> Modules
        {
            get { lock (_modules) return _modules.ToList(); }
        }

        /// <summary>
        /// Adds the module under its type's name, to load when the bootstrapper runs.
        /// </summary>
        public void AddModule(Type moduleType)
        {
            if (moduleType == null)
                throw new ArgumentNullException(nameof(moduleType));
            AddModule(new ModuleInfo
            {
                ModuleName = moduleType.Name,
                ModuleType = moduleType.AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
        }

        /// <summary>
        /// Adds the module; a second module of the same name throws.
        /// </summary>
        public void AddModule(ModuleInfo moduleInfo)
        {
            if (moduleInfo == null)
                throw new ArgumentNullException(nameof(moduleInfo));
            if (string.IsNullOrEmpty(moduleInfo.ModuleName) || string.IsNullOrEmpty(moduleInfo.ModuleType))
                throw new ArgumentException("A module needs a name and a type.", nameof(moduleInfo));
            lock (_modules)
            {
                if (_modules.Any(m => m.ModuleName == moduleInfo.ModuleName))
                    throw new ArgumentException($"The catalog has a module named {moduleInfo.ModuleName} already.", nameof(moduleInfo));
                _modules.Add(moduleInfo);
            }
        }
    }

    public interface IModuleManager
    {
        /// <summary>
        /// Loads the named module, once: later calls do nothing.
        /// </summary>
        void LoadModule(string moduleName);
    }

    /// <summary>
    /// Loads the catalog's modules: makes each through the container and initialises it.
    /// </summary>
    public class ModuleManager : IModuleManager
    {
        private readonly IModuleCatalog _moduleCatalog;
        private readonly IUnityContainer _container;
        private readonly HashSet<string> _loaded = new HashSet<string>();

        public ModuleManager(IModuleCatalog moduleCatalog, IUnityContainer container)
        {
            _moduleCatalog = moduleCatalog ?? throw new ArgumentNullException(nameof(moduleCatalog));
            _container = container ?? throw new ArgumentNullException(nameof(container));
        }

        /// <summary>
        /// Loads the modules to load when the bootstrapper runs (WhenAvailable), in catalog order.
        /// </summary>
        public void Run()
        {
            foreach (var module in _moduleCatalog.Modules.Where(m => m.InitializationMode == InitializationMode.WhenAvailable))
                LoadModule(module.ModuleName);
        }

        public void LoadModule(string moduleName)
        {
            var moduleInfo = _moduleCatalog.Modules.FirstOrDefault(m => m.ModuleName == moduleName)
                ?? throw new ArgumentException($"The catalog has no module named {moduleName}.", nameof(moduleName));
            lock (_loaded)
            {
                if (_loaded.Contains(moduleName))
                    return;
                var moduleType = Type.GetType(moduleInfo.ModuleType, true);
                var module = _container.Resolve(moduleType) as IModule
                    ?? throw new InvalidOperationException($"The module {moduleName} ({moduleType.FullName}) is not an IModule.");
                module.Initialize();
                _loaded.Add(moduleName);
            }
        }
    }
}
