// Stand-in for the Blend SDK's System.Windows.Interactivity (not served by any registry): the
// behaviours of one element, attached to it while they are in the collection.
namespace System.Windows.Interactivity
{
    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        private readonly AttachedItems<Behavior> _items;

        public BehaviorCollection()
        {
            _items = new AttachedItems<Behavior>(this);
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
            return new BehaviorCollection();
        }
    }
}
