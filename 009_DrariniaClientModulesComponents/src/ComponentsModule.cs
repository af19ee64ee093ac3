/*
 * Prism module for the components area. The constructor stores the region manager it receives, and
 * Initialize is empty, so loading the module registers no views or regions by itself.
 */
using Drarinia.Client.Common;
using Prism.Modularity;
using Prism.Regions;

namespace Drarinia.Client.Modules.Components
{
    /// <summary>
    /// 组件模块
    /// </summary>
    public class ComponentsModule : IModule
    {
        private IRegionManager _regionManager;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="regionManager">区域管理</param>
        public ComponentsModule(RegionManager regionManager)
        {
            _regionManager = regionManager;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Initialize()
        {
        }
    }
}
