// Stand-in for the Blend SDK's System.Windows.Interactivity (not served by any registry):
// behaviours, objects that attach to an element and add to what it does.
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    public abstract class Behavior : Animatable, IAttachable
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

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected new T AssociatedObject => (T)base.AssociatedObject;

        internal override Type AssociatedType => typeof(T);
    }
}
