// Stand-in for the Blend SDK's Microsoft.Expression.Interactions (not served by any registry): the
// action that calls a method by name when its trigger fires.
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Interactivity;

namespace Microsoft.Expression.Interactivity.Core
{
    public class CallMethodAction : TriggerAction<DependencyObject>
    {
        public static readonly DependencyProperty MethodNameProperty = DependencyProperty.Register(
            nameof(MethodName), typeof(string), typeof(CallMethodAction), new PropertyMetadata(null));

        public static readonly DependencyProperty TargetObjectProperty = DependencyProperty.Register(
            nameof(TargetObject), typeof(object), typeof(CallMethodAction), new PropertyMetadata(null));

        /// <summary>
        /// The name of the target's public instance method to call, which takes no parameters
        /// or (object sender, EventArgs e).
        /// </summary>
        public string MethodName
        {
            get => (string)GetValue(MethodNameProperty);
            set => SetValue(MethodNameProperty, value);
        }

        /// <summary>
        /// The object whose method is called; when it is not set (nor bound), the associated
        /// object's DataContext if it is a FrameworkElement, else the associated object.
        /// </summary>
        public object TargetObject
        {
            get => GetValue(TargetObjectProperty);
            set => SetValue(TargetObjectProperty, value);
        }

        protected override void Invoke(object parameter)
        {
            var associated = AssociatedObject;
            if (associated == null || string.IsNullOrEmpty(MethodName))
            {
                return;
            }
            var target = ReadLocalValue(TargetObjectProperty) != DependencyProperty.UnsetValue
                ? TargetObject
                : associated is FrameworkElement element ? element.DataContext : associated;
            if (target == null)
            {
                return;
            }
            var methods = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == MethodName)
                .ToList();
            var withEventArgs = methods.FirstOrDefault(m => AcceptsEvent(m, associated, parameter));
            if (withEventArgs != null)
            {
                withEventArgs.Invoke(target, new[] { associated, parameter });
                return;
            }
            var withoutParameters = methods.FirstOrDefault(m => m.GetParameters().Length == 0);
            if (withoutParameters == null)
            {
                throw new ArgumentException(target.GetType().Name + " has no public method " + MethodName + "() or " + MethodName + "(object, EventArgs).");
            }
            withoutParameters.Invoke(target, null);
        }

        private static bool AcceptsEvent(MethodInfo method, object sender, object parameter)
        {
            var parameters = method.GetParameters();
            return parameters.Length == 2
                && parameters[0].ParameterType.IsInstanceOfType(sender)
                && typeof(EventArgs).IsAssignableFrom(parameters[1].ParameterType)
                && (parameter == null || parameters[1].ParameterType.IsInstanceOfType(parameter));
        }
    }
}
