// Stand-in for the Blend SDK's System.Windows.Interactivity (not served by any registry): the
// plumbing shared by the collections of behaviours, triggers and actions, which attach their
// items to the object that owns the collection.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;

namespace System.Windows.Interactivity
{
    internal interface IAttachable
    {
        void Attach(DependencyObject dependencyObject);

        void Detach();
    }

    /// <summary>
    /// Keeps the items of a collection attached to its owner: items added are attached, items
    /// removed are detached, and all of them follow when the owner is set or cleared.
    /// </summary>
    internal sealed class AttachedItems<T> where T : DependencyObject, IAttachable
    {
        private readonly FreezableCollection<T> _items;
        private readonly List<T> _attached = new List<T>();

        public AttachedItems(FreezableCollection<T> items)
        {
            _items = items;
            ((INotifyCollectionChanged)items).CollectionChanged += (sender, e) => Synchronize();
        }

        public DependencyObject Owner { get; private set; }

        public void Attach(DependencyObject owner)
        {
            if (owner == Owner)
            {
                return;
            }
            if (Owner != null)
            {
                throw new InvalidOperationException("The collection is already attached to another object.");
            }
            Owner = owner;
            Synchronize();
        }

        public void Detach()
        {
            foreach (var item in _attached)
            {
                item.Detach();
            }
            _attached.Clear();
            Owner = null;
        }

        private void Synchronize()
        {
            foreach (var item in _attached.FindAll(a => !_items.Contains(a)))
            {
                item.Detach();
                _attached.Remove(item);
            }
            if (Owner == null)
            {
                return;
            }
            foreach (var item in _items)
            {
                if (!_attached.Contains(item))
                {
                    item.Attach(Owner);
                    _attached.Add(item);
                }
            }
        }
    }
}
