// Stand-in for the Blend SDK's System.Windows.Interactivity (not served by any registry): the
// attached Interaction.Behaviors and Interaction.Triggers collections.
namespace System.Windows.Interactivity
{
    public static class Interaction
    {
        // Registered under other names than Behaviors and Triggers, and private, so that XAML
        // fills the collections through GetBehaviors and GetTriggers, which create them.
        private static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null, OnBehaviorsChanged));

        private static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached(
            "ShadowTriggers", typeof(TriggerCollection), typeof(Interaction), new PropertyMetadata(null, OnTriggersChanged));

        /// <summary>
        /// The behaviours attached to the object, an empty collection made on the first call.
        /// </summary>
        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection();
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }

        /// <summary>
        /// The triggers attached to the object, an empty collection made on the first call.
        /// </summary>
        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }
            var triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection();
                obj.SetValue(TriggersProperty, triggers);
            }
            return triggers;
        }

        private static void OnBehaviorsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
            {
                // A change inside the collection, which is a Freezable.
                return;
            }
            (e.OldValue as BehaviorCollection)?.Detach();
            (e.NewValue as BehaviorCollection)?.Attach(d);
        }

        private static void OnTriggersChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
            {
                // A change inside the collection, which is a Freezable.
                return;
            }
            (e.OldValue as TriggerCollection)?.Detach();
            (e.NewValue as TriggerCollection)?.Attach(d);
        }
    }
}
