// Stand-in for Prism (not served by any registry): regions, named places in the views that show
// the views registered for their name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Prism.Regions
{
    public interface IRegionManager
    {
        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);
    }

    /// <summary>
    /// A region is an element whose RegionName is set: a ContentControl (the view becomes its
    /// Content), a Panel (added to Children) or an ItemsControl (added to Items). It shows an
    /// instance of every view registered for its name, before or after the name was set. The
    /// views and the regions are shared by all instances of RegionManager.
    /// </summary>
    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        private static readonly object Sync = new object();
        private static readonly Dictionary<string, List<Type>> Views = new Dictionary<string, List<Type>>();
        private static readonly Dictionary<string, List<WeakReference<DependencyObject>>> Hosts = new Dictionary<string, List<WeakReference<DependencyObject>>>();

        /// <summary>
        /// Makes the views; the bootstrapper sets it to the container's Resolve.
        /// </summary>
        internal static Func<Type, object> ViewFactory { get; set; } = type => Activator.CreateInstance(type);

        public static string GetRegionName(DependencyObject obj)
        {
            return (string)obj.GetValue(RegionNameProperty);
        }

        public static void SetRegionName(DependencyObject obj, string value)
        {
            obj.SetValue(RegionNameProperty, value);
        }

        /// <summary>
        /// Registers the view for the region name and shows an instance of it in each region of
        /// that name that exists already.
        /// </summary>
        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
        {
            if (string.IsNullOrEmpty(regionName))
                throw new ArgumentException("A region name is needed.", nameof(regionName));
            if (viewType == null)
                throw new ArgumentNullException(nameof(viewType));
            List<DependencyObject> hosts;
            lock (Sync)
            {
                if (!Views.TryGetValue(regionName, out var views))
                    Views[regionName] = views = new List<Type>();
                views.Add(viewType);
                hosts = LiveHosts(regionName);
            }
            foreach (var host in hosts)
                Show(host, viewType);
            return this;
        }

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is ContentControl || d is Panel || d is ItemsControl))
                throw new InvalidOperationException($"A {d.GetType().Name} cannot host a region: it takes a ContentControl, a Panel or an ItemsControl.");
            List<Type> views;
            lock (Sync)
            {
                if (e.OldValue is string oldName && Hosts.TryGetValue(oldName, out var oldHosts))
                    oldHosts.RemoveAll(r => !r.TryGetTarget(out var host) || host == d);
                if (!(e.NewValue is string name) || name.Length == 0)
                    return;
                if (!Hosts.TryGetValue(name, out var hosts))
                    Hosts[name] = hosts = new List<WeakReference<DependencyObject>>();
                hosts.Add(new WeakReference<DependencyObject>(d));
                views = Views.TryGetValue(name, out var registered) ? registered.ToList() : new List<Type>();
            }
            foreach (var view in views)
                Show(d, view);
        }

        /// <summary>
        /// The regions of that name still alive; the dead ones are dropped. Called under Sync.
        /// </summary>
        private static List<DependencyObject> LiveHosts(string regionName)
        {
            var live = new List<DependencyObject>();
            if (Hosts.TryGetValue(regionName, out var hosts))
            {
                hosts.RemoveAll(r => !r.TryGetTarget(out _));
                foreach (var reference in hosts)
                    if (reference.TryGetTarget(out var host))
                        live.Add(host);
            }
            return live;
        }

        private static void Show(DependencyObject host, Type viewType)
        {
            if (!host.Dispatcher.CheckAccess())
            {
                host.Dispatcher.Invoke(() => Show(host, viewType));
                return;
            }
            var view = ViewFactory(viewType);
            switch (host)
            {
                case ContentControl contentControl:
                    contentControl.Content = view;
                    break;
                case Panel panel:
                    panel.Children.Add(view as UIElement ?? throw new InvalidOperationException($"The view {viewType.Name} is not a UIElement, so the Panel {GetRegionName(host)} cannot show it."));
                    break;
                case ItemsControl itemsControl:
                    itemsControl.Items.Add(view);
                    break;
            }
        }
    }
}
