// Stand-in for the Blend SDK's System.Windows.Interactivity (not served by any registry): triggers
// that fire on a CLR event of their source, hooked by reflection.
using System.Linq;
using System.Reflection;
using LinqExpression = System.Linq.Expressions.Expression;

namespace System.Windows.Interactivity
{
    public abstract class EventTriggerBase : TriggerBase
    {
        public static readonly DependencyProperty SourceObjectProperty = DependencyProperty.Register(
            nameof(SourceObject), typeof(object), typeof(EventTriggerBase), new PropertyMetadata(null, OnSourceObjectChanged));

        private object _source;
        private EventInfo _event;
        private Delegate _handler;

        /// <summary>
        /// The object whose event fires the trigger, any CLR object; when it is not set (nor
        /// bound), the associated object is the source.
        /// </summary>
        public object SourceObject
        {
            get => GetValue(SourceObjectProperty);
            set => SetValue(SourceObjectProperty, value);
        }

        /// <summary>
        /// The name of the event that fires the trigger.
        /// </summary>
        protected abstract string GetEventName();

        /// <summary>
        /// Called when the source raises the event; runs the actions with the event's args.
        /// </summary>
        protected virtual void OnEvent(EventArgs eventArgs)
        {
            InvokeActions(eventArgs);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            Subscribe();
        }

        protected override void OnDetaching()
        {
            Unsubscribe();
            base.OnDetaching();
        }

        internal void Resubscribe()
        {
            Unsubscribe();
            if (AssociatedObject != null)
            {
                Subscribe();
            }
        }

        private static void OnSourceObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
            {
                return;
            }
            ((EventTriggerBase)d).Resubscribe();
        }

        private void Subscribe()
        {
            var source = ReadLocalValue(SourceObjectProperty) == DependencyProperty.UnsetValue ? AssociatedObject : SourceObject;
            var eventName = GetEventName();
            if (source == null || string.IsNullOrEmpty(eventName))
            {
                return;
            }
            var eventInfo = source.GetType().GetEvent(eventName, BindingFlags.Public | BindingFlags.Instance);
            if (eventInfo == null)
            {
                throw new ArgumentException("The type " + source.GetType().Name + " has no public event " + eventName + ".");
            }
            _handler = CreateHandler(eventInfo.EventHandlerType);
            eventInfo.AddEventHandler(source, _handler);
            _source = source;
            _event = eventInfo;
        }

        private void Unsubscribe()
        {
            if (_source != null)
            {
                _event.RemoveEventHandler(_source, _handler);
            }
            _source = null;
            _event = null;
            _handler = null;
        }

        /// <summary>
        /// Builds a delegate of the event's handler type that hands its last argument, when it
        /// is an EventArgs, to OnEvent.
        /// </summary>
        private Delegate CreateHandler(Type handlerType)
        {
            var invoke = handlerType.GetMethod("Invoke");
            if (invoke == null || invoke.ReturnType != typeof(void))
            {
                throw new ArgumentException("The event's handler type " + handlerType.Name + " is not supported.");
            }
            var parameters = invoke.GetParameters().Select(p => LinqExpression.Parameter(p.ParameterType, p.Name)).ToArray();
            LinqExpression eventArgs = parameters.Length == 0
                ? (LinqExpression)LinqExpression.Constant(null, typeof(EventArgs))
                : LinqExpression.TypeAs(LinqExpression.Convert(parameters[parameters.Length - 1], typeof(object)), typeof(EventArgs));
            Action<EventArgs> callback = OnEvent;
            var body = LinqExpression.Invoke(LinqExpression.Constant(callback), eventArgs);
            return LinqExpression.Lambda(handlerType, body, parameters).Compile();
        }
    }

    public class EventTrigger : EventTriggerBase
    {
        public static readonly DependencyProperty EventNameProperty = DependencyProperty.Register(
            nameof(EventName), typeof(string), typeof(EventTrigger), new PropertyMetadata("Loaded", OnEventNameChanged));

        /// <summary>
        /// The name of the source's event that fires the trigger; "Loaded" unless set.
        /// </summary>
        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        protected override string GetEventName()
        {
            return EventName;
        }

        private static void OnEventNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((EventTrigger)d).Resubscribe();
        }
    }
}
