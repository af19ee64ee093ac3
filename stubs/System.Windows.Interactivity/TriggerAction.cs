// Stand-in for the Blend SDK's System.Windows.Interactivity (not served by any registry): actions,
// which a trigger attached to the same object runs when it fires.
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    public abstract class TriggerAction : Animatable, IAttachable
    {
        protected DependencyObject AssociatedObject { get; private set; }

        internal virtual Type AssociatedType => typeof(DependencyObject);

        /// <summary>
        /// Sets AssociatedObject and calls OnAttached; attaching again to the same object does
        /// nothing, attaching to a second one throws.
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
            if (dependencyObject != null && !AssociatedType.IsInstanceOfType(dependencyObject))
            {
                throw new InvalidOperationException(GetType().Name + " cannot be attached to a " + dependencyObject.GetType().Name + ".");
            }
            AssociatedObject = dependencyObject;
            if (dependencyObject != null)
            {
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
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        /// <summary>
        /// Runs the action; the parameter is what the trigger fired with (an event's args).
        /// </summary>
        protected abstract void Invoke(object parameter);

        internal void CallInvoke(object parameter)
        {
            Invoke(parameter);
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected new T AssociatedObject => (T)base.AssociatedObject;

        internal override Type AssociatedType => typeof(T);
    }

    public sealed class TriggerActionCollection : FreezableCollection<TriggerAction>
    {
        private readonly AttachedItems<TriggerAction> _items;

        public TriggerActionCollection()
        {
            _items = new AttachedItems<TriggerAction>(this);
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
            return new TriggerActionCollection();
        }
    }
}
