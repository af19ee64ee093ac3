// Stand-in for Prism (not served by any registry): the view model locator, which gives a view the
// view model named after it.
using System;
using System.Windows;

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        /// <summary>
        /// Set true on a view <c>N.Views.X</c>, it sets the view's DataContext to a new
        /// <c>N.ViewModels.XViewModel</c> from the view's assembly.
        /// </summary>
        public static readonly DependencyProperty AutoWireViewModelProperty = DependencyProperty.RegisterAttached(
            "AutoWireViewModel", typeof(bool), typeof(ViewModelLocator), new PropertyMetadata(false, OnAutoWireViewModelChanged));

        private static Func<Type, object> _viewModelFactory = type => Activator.CreateInstance(type);

        public static bool GetAutoWireViewModel(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoWireViewModelProperty);
        }

        public static void SetAutoWireViewModel(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoWireViewModelProperty, value);
        }

        /// <summary>
        /// How view models are made; Activator.CreateInstance unless set (the bootstrapper sets
        /// the container's Resolve).
        /// </summary>
        public static void SetDefaultViewModelFactory(Func<Type, object> viewModelFactory)
        {
            _viewModelFactory = viewModelFactory ?? throw new ArgumentNullException(nameof(viewModelFactory));
        }

        private static void OnAutoWireViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(e.NewValue is bool wire) || !wire)
                return;
            if (!(d is FrameworkElement view))
                throw new InvalidOperationException($"A {d.GetType().Name} has no DataContext to give a view model.");
            view.DataContext = _viewModelFactory(GetViewModelType(view.GetType()));
        }

        private static Type GetViewModelType(Type viewType)
        {
            var viewNamespace = viewType.Namespace ?? string.Empty;
            string viewModelNamespace;
            if (viewNamespace == "Views")
                viewModelNamespace = "ViewModels";
            else if (viewNamespace.EndsWith(".Views", StringComparison.Ordinal))
                viewModelNamespace = viewNamespace.Substring(0, viewNamespace.Length - "Views".Length) + "ViewModels";
            else
                throw new InvalidOperationException($"The view {viewType.FullName} is not in a Views namespace, so it has no view model by name.");
            var viewModelName = viewModelNamespace + "." + viewType.Name + "ViewModel";
            return viewType.Assembly.GetType(viewModelName)
                ?? throw new InvalidOperationException($"The view {viewType.FullName} has no view model {viewModelName} in {viewType.Assembly.GetName().Name}.");
        }
    }
}
