// Stand-in for the Blend SDK's System.Windows.Interactivity (not served by any registry):
// triggers, which run their actions on the object they are attached to when something happens.
using System.Collections.Generic;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    [ContentProperty("Actions")]
    public abstract class TriggerBase : Animatable, IAttachable
    {
        private static readonly DependencyPropertyKey ActionsPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(Actions), typeof(TriggerActionCollection), typeof(TriggerBase), new PropertyMetadata(null));

        public static readonly DependencyProperty ActionsProperty = ActionsPropertyKey.DependencyProperty;

        protected TriggerBase()
        {
            // Held as a property value so that the actions share the trigger's inheritance
            // context, and their bindings find the element's DataContext.
            SetValue(ActionsPropertyKey, new TriggerActionCollection());
        }

        public TriggerActionCollection Actions => (TriggerActionCollection)GetValue(ActionsProperty);

        protected DependencyObject AssociatedObject { get; private set; }

        /// <summary>
        /// Sets AssociatedObject, attaches the actions to it and calls OnAttached; attaching
        /// again to the same object does nothing, attaching to a second one throws.
        /// </summary>
        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == AssociatedObject)
            {
                return;
            }
            if (AssociatedObject != null)
            {
                throw new InvalidOperationException(GetType().Name + " is already attached to another object.");
            }
            AssociatedObject = dependencyObject;
            if (dependencyObject != null)
            {
                Actions.Attach(dependencyObject);
                OnAttached();
            }
        }

        public void Detach()
        {
            if (AssociatedObject == null)
            {
                return;
            }
            OnDetaching();
            Actions.Detach();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected void InvokeActions(object parameter)
        {
            foreach (var action in new List<TriggerAction>(Actions))
            {
                action.CallInvoke(parameter);
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    public sealed class TriggerCollection : FreezableCollection<TriggerBase>
    {
        private readonly AttachedItems<TriggerBase> _items;

        public TriggerCollection()
        {
            _items = new AttachedItems<TriggerBase>(this);
        }

        internal void Attach(DependencyObject owner)
        {
            _items.Attach(owner);
        }

        internal void Detach()
        {
            _items.Detach();
        }

        protected override Freezable CreateInstanceCore()
        {
            return new TriggerCollection();
        }
    }
}
